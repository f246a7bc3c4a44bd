/*
 * Turns a Lua function, held by a registry reference, into a typed .NET delegate so C# code can
 * call Lua as an ordinary callback. GetDelegateByType compares the requested delegate type for
 * exact equality and binds a new delegate to one of this instance's numbered __Gen_Delegate_Imp
 * methods. Several delegate types with the same parameter list share one method. Every Imp method
 * follows the same stack protocol: push the error handler, push the wrapped function, push the
 * arguments, and call through lua_pcall. It then turns a Lua error into a .NET exception, reads
 * any result, and cuts the stack back to its height before the call.
 */
namespace XLua
{
	using System;
	using System.Reflection;
	using LuaAPI = XLua.LuaDLL.Lua;
	using BF = System.Reflection.BindingFlags;


	/// <summary>
	/// Each instance wraps one Lua function; luaEnv, luaReference and errorFuncRef, which every Imp
	/// method reads, are inherited from DelegateBridgeBase.
	/// </summary>
	public class DelegateBridge : DelegateBridgeBase
{
	/// <summary>
	/// Starts as a zero-length array.
	/// </summary>
	internal static DelegateBridge[] DelegateBridgeList = new DelegateBridge[] {
		
	};
	/// <summary>
	/// Declared false, but the explicit static constructor runs before the first access to any
	/// static member, so every read of Gen_Flag sees true.
	/// </summary>
	public static bool Gen_Flag = false;
	static DelegateBridge()
	{
		Gen_Flag = true;
	}
	/// <summary>
	/// Both arguments are handed unchanged to the base constructor; this class keeps no state of
	/// its own per instance.
	/// </summary>
	public DelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
	{
	}
	
	/// <summary>
	/// Parameterless call with no result; GetDelegateByType binds it to System.Action and six other
	/// no-argument delegate types.
	/// </summary>
	public void __Gen_Delegate_Imp0()
	{
        // rawL is the native state pointer; every LuaAPI call below works on its stack.
        IntPtr L = luaEnv.rawL;
        // The code treats the returned index as the handler's slot, so errFunc - 1 is the stack
        // height before the call. For example, with 3 values already on the stack, errFunc is 4,
        // the function goes to slot 5 and arguments follow from slot 6.
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		// Pushed after the handler so the function sits at errFunc + 1, the slot where lua_pcall
		// leaves the first result on success.
		LuaAPI.lua_getref(L, luaReference);
        
        
        // Zero arguments and zero results; passing errFunc makes Lua run that handler on a runtime
        // error, and any nonzero status means the call failed.
        int __gen_error = LuaAPI.lua_pcall(L, 0, 0, errFunc); 
        if (__gen_error != 0)
        {
            // Receives the pre-call stack height; when it throws, the settop below is not reached
            // for this call.
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        // Drops the handler and anything left over so the Lua stack ends at its pre-call height;
        // without it, each invocation would leave the handler slot behind and the stack would
        // grow.
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs Action&lt;float,float&gt;; both values go through lua_pushnumber, and no result is
	/// requested.
	/// </summary>
	public void __Gen_Delegate_Imp1(System.Single p0,System.Single p1)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		LuaAPI.lua_getref(L, luaReference);
        
        // Arguments must be pushed in parameter order, because that order becomes the Lua
        // function's argument order.
        LuaAPI.lua_pushnumber(L, p0);
        LuaAPI.lua_pushnumber(L, p1);
        
        int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs Action&lt;int,int&gt;; the ints use xlua_pushinteger instead of the lua_pushnumber
	/// used for floats.
	/// </summary>
	public void __Gen_Delegate_Imp2(System.Int32 p0,System.Int32 p1)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.xlua_pushinteger(L, p0);
        LuaAPI.xlua_pushinteger(L, p1);
        
        int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs Func&lt;int,bool&gt;, one of only two Imp methods here that ask Lua for a result.
	/// </summary>
	public System.Boolean __Gen_Delegate_Imp3(System.Int32 p0)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.xlua_pushinteger(L, p0);
        
        // With one result requested, Lua pads a missing return with nil and drops extra returns,
        // so after success exactly one value sits at errFunc + 1.
        int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        
        
        // Must be read before settop, which discards the slot. lua_toboolean maps nil and false to
        // false and anything else to true, so a function returning nothing yields false and one
        // returning 0 yields true.
        System.Boolean __gen_ret_temp = LuaAPI.lua_toboolean(L, errFunc + 1);
        LuaAPI.lua_settop(L, errFunc - 1);
        
        
        return __gen_ret_temp;
	}
	
	/// <summary>
	/// Backs Action&lt;object&gt; and FairyGUI.TimerCallback; the translator is fetched only in
	/// methods that push values beyond strings and numbers.
	/// </summary>
	public void __Gen_Delegate_Imp4(System.Object p0)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        // The parameter's static type is object, so it goes through PushAny rather than a typed
        // Push overload.
        translator.PushAny(L, p0);
        
        int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs Action&lt;string,object&gt;: the string is pushed directly and the object through the
	/// translator.
	/// </summary>
	public void __Gen_Delegate_Imp5(System.String p0,System.Object p1)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.lua_pushstring(L, p0);
        translator.PushAny(L, p1);
        
        int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs Action&lt;object,object&gt;; both values go through PushAny.
	/// </summary>
	public void __Gen_Delegate_Imp6(System.Object p0,System.Object p1)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        translator.PushAny(L, p0);
        translator.PushAny(L, p1);
        
        int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs Action&lt;object,object,object&gt;. The count given to lua_pcall must equal the values
	/// pushed after the function, or Lua would treat a different slot as the function.
	/// </summary>
	public void __Gen_Delegate_Imp7(System.Object p0,System.Object p1,System.Object p2)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        translator.PushAny(L, p0);
        translator.PushAny(L, p1);
        translator.PushAny(L, p2);
        
        int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs Action&lt;string&gt;; only the string is pushed, so no translator is needed.
	/// </summary>
	public void __Gen_Delegate_Imp8(System.String p0)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.lua_pushstring(L, p0);
        
        int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs BehaviorDesigner's BehaviorHandler.
	/// </summary>
	public void __Gen_Delegate_Imp9(BehaviorDesigner.Runtime.Behavior p0)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        // The parameter has a concrete class type, so the typed Push overload is used rather than
        // PushAny.
        translator.Push(L, p0);
        
        int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs Action&lt;EntityLogic, Transform, object&gt;: the two typed parameters use Push and
	/// the object uses PushAny.
	/// </summary>
	public void __Gen_Delegate_Imp10(UnityGameFramework.Runtime.EntityLogic p0,UnityEngine.Transform p1,System.Object p2)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        translator.Push(L, p0);
        translator.Push(L, p1);
        translator.PushAny(L, p2);
        
        int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs EventHandler&lt;GameEventArgs&gt;: the sender arrives as p0 and the event arguments as
	/// p1, in that order on the Lua side.
	/// </summary>
	public void __Gen_Delegate_Imp11(System.Object p0,GameFramework.Event.GameEventArgs p1)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        translator.PushAny(L, p0);
        translator.Push(L, p1);
        
        int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs Action&lt;EntityLogic, object&gt;, the two-argument counterpart of Imp10 without the
	/// Transform.
	/// </summary>
	public void __Gen_Delegate_Imp12(UnityGameFramework.Runtime.EntityLogic p0,System.Object p1)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        translator.Push(L, p0);
        translator.PushAny(L, p1);
        
        int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs LoadAssetSuccessCallback with four mixed arguments: string, object, float, object.
	/// </summary>
	public void __Gen_Delegate_Imp13(System.String p0,System.Object p1,System.Single p2,System.Object p3)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.lua_pushstring(L, p0);
        translator.PushAny(L, p1);
        LuaAPI.lua_pushnumber(L, p2);
        translator.PushAny(L, p3);
        
        int __gen_error = LuaAPI.lua_pcall(L, 4, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs LoadAssetFailureCallback; its second parameter is the LoadResourceStatus enum.
	/// </summary>
	public void __Gen_Delegate_Imp14(System.String p0,GameFramework.Resource.LoadResourceStatus p1,System.String p2,System.Object p3)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.lua_pushstring(L, p0);
        // The enum status goes through translator.Push, not an integer push, in the same way
        // LogType does in Imp17.
        translator.Push(L, p1);
        LuaAPI.lua_pushstring(L, p2);
        translator.PushAny(L, p3);
        
        int __gen_error = LuaAPI.lua_pcall(L, 4, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Shared by three delegate types, LoadAssetUpdateCallback, LoadSceneSuccess and
	/// LoadSceneUpdate, since all take (string, float, object).
	/// </summary>
	public void __Gen_Delegate_Imp15(System.String p0,System.Single p1,System.Object p2)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.lua_pushstring(L, p0);
        LuaAPI.lua_pushnumber(L, p1);
        translator.PushAny(L, p2);
        
        int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs LoadAssetDependencyAssetCallback, the widest signature here with five arguments, so
	/// lua_pcall is told 5.
	/// </summary>
	public void __Gen_Delegate_Imp16(System.String p0,System.String p1,System.Int32 p2,System.Int32 p3,System.Object p4)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.lua_pushstring(L, p0);
        LuaAPI.lua_pushstring(L, p1);
        LuaAPI.xlua_pushinteger(L, p2);
        LuaAPI.xlua_pushinteger(L, p3);
        translator.PushAny(L, p4);
        
        int __gen_error = LuaAPI.lua_pcall(L, 5, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs UnityEngine.Application.LogCallback: two strings, then the LogType enum.
	/// </summary>
	public void __Gen_Delegate_Imp17(System.String p0,System.String p1,UnityEngine.LogType p2)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.lua_pushstring(L, p0);
        LuaAPI.lua_pushstring(L, p1);
        translator.Push(L, p2);
        
        int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs LoadSceneFailure with (string, string, object).
	/// </summary>
	public void __Gen_Delegate_Imp18(System.String p0,System.String p1,System.Object p2)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.lua_pushstring(L, p0);
        LuaAPI.lua_pushstring(L, p1);
        translator.PushAny(L, p2);
        
        int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs WebRequestExtensionStart, whose single int is pushed with xlua_pushinteger.
	/// </summary>
	public void __Gen_Delegate_Imp19(System.Int32 p0)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.xlua_pushinteger(L, p0);
        
        int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs WebRequestExtensionSuccess with an int and a byte array.
	/// </summary>
	public void __Gen_Delegate_Imp20(System.Int32 p0,System.Byte[] p1)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.xlua_pushinteger(L, p0);
        // The byte array goes to the byte[] overload of lua_pushstring, not through the
        // translator.
        LuaAPI.lua_pushstring(L, p1);
        
        int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs WebRequestExtensionFailure with an int and a string.
	/// </summary>
	public void __Gen_Delegate_Imp21(System.Int32 p0,System.String p1)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.xlua_pushinteger(L, p0);
        LuaAPI.lua_pushstring(L, p1);
        
        int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs FairyGUI.EventCallback1, passing the EventContext through the typed Push.
	/// </summary>
	public void __Gen_Delegate_Imp22(FairyGUI.EventContext p0)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        translator.Push(L, p0);
        
        int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs FairyGUI.GTweenCallback1, passing the tweener through the typed Push.
	/// </summary>
	public void __Gen_Delegate_Imp23(FairyGUI.GTweener p0)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        translator.Push(L, p0);
        
        int __gen_error = LuaAPI.lua_pcall(L, 1, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs FairyGUI.ListItemRenderer: the int comes first and the GObject second.
	/// </summary>
	public void __Gen_Delegate_Imp24(System.Int32 p0,FairyGUI.GObject p1)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
        var translator = luaEnv.translator;
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.xlua_pushinteger(L, p0);
        translator.Push(L, p1);
        
        int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        LuaAPI.lua_settop(L, errFunc - 1);
	}
	
	/// <summary>
	/// Backs FairyGUI.ListItemProvider, the one Imp method here that returns a string.
	/// </summary>
	public System.String __Gen_Delegate_Imp25(System.Int32 p0)
	{
        IntPtr L = luaEnv.rawL;
        int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		LuaAPI.lua_getref(L, luaReference);
        
        LuaAPI.xlua_pushinteger(L, p0);
        
        // As in Imp3, exactly one result is requested, so the slot at errFunc + 1 is filled even
        // when the Lua function returns nothing.
        int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc); 
        if (__gen_error != 0)
        {
            luaEnv.ThrowExceptionFromError(errFunc - 1);
        }
        
        
        // Read before settop for the same reason as in Imp3; if the function returned nothing,
        // this reads the nil that lua_pcall padded in.
        System.String __gen_ret_temp = LuaAPI.lua_tostring(L, errFunc + 1);
        LuaAPI.lua_settop(L, errFunc - 1);
        
        
        return __gen_ret_temp;
	}
	
	
	/// <summary>
	/// Uses exact Type equality, so a delegate type that is only signature-compatible does not
	/// match. For example, a request for FairyGUI.TimerCallback returns a new TimerCallback bound
	/// to Imp4. Each call builds a fresh delegate on this instance, so all delegates from one
	/// bridge invoke the same Lua function.
	/// </summary>
	public override Delegate GetDelegateByType(Type type)
	{
		// Each check compares against a distinct type, so the order of the checks does not change
		// which delegate is returned.
		if (type == typeof(System.Action))
		{
			return new System.Action(__Gen_Delegate_Imp0);
		}
		if (type == typeof(DG.Tweening.TweenCallback))
		{
			return new DG.Tweening.TweenCallback(__Gen_Delegate_Imp0);
		}
		if (type == typeof(FairyGUI.EventCallback0))
		{
			return new FairyGUI.EventCallback0(__Gen_Delegate_Imp0);
		}
		if (type == typeof(FairyGUI.GTweenCallback))
		{
			return new FairyGUI.GTweenCallback(__Gen_Delegate_Imp0);
		}
		if (type == typeof(FairyGUI.UILoadCallback))
		{
			return new FairyGUI.UILoadCallback(__Gen_Delegate_Imp0);
		}
		if (type == typeof(FairyGUI.PlayCompleteCallback))
		{
			return new FairyGUI.PlayCompleteCallback(__Gen_Delegate_Imp0);
		}
		if (type == typeof(FairyGUI.TransitionHook))
		{
			return new FairyGUI.TransitionHook(__Gen_Delegate_Imp0);
		}
		// From here each generic Action or Func type maps to the Imp method whose parameter list
		// matches it exactly.
		if (type == typeof(System.Action<System.Single,System.Single>))
		{
			return new System.Action<System.Single,System.Single>(__Gen_Delegate_Imp1);
		}
		if (type == typeof(System.Action<System.Int32,System.Int32>))
		{
			return new System.Action<System.Int32,System.Int32>(__Gen_Delegate_Imp2);
		}
		if (type == typeof(System.Func<System.Int32,System.Boolean>))
		{
			return new System.Func<System.Int32,System.Boolean>(__Gen_Delegate_Imp3);
		}
		if (type == typeof(System.Action<System.Object>))
		{
			return new System.Action<System.Object>(__Gen_Delegate_Imp4);
		}
		if (type == typeof(FairyGUI.TimerCallback))
		{
			return new FairyGUI.TimerCallback(__Gen_Delegate_Imp4);
		}
		if (type == typeof(System.Action<System.String,System.Object>))
		{
			return new System.Action<System.String,System.Object>(__Gen_Delegate_Imp5);
		}
		if (type == typeof(System.Action<System.Object,System.Object>))
		{
			return new System.Action<System.Object,System.Object>(__Gen_Delegate_Imp6);
		}
		if (type == typeof(System.Action<System.Object,System.Object,System.Object>))
		{
			return new System.Action<System.Object,System.Object,System.Object>(__Gen_Delegate_Imp7);
		}
		if (type == typeof(System.Action<System.String>))
		{
			return new System.Action<System.String>(__Gen_Delegate_Imp8);
		}
		if (type == typeof(BehaviorDesigner.Runtime.Behavior.BehaviorHandler))
		{
			return new BehaviorDesigner.Runtime.Behavior.BehaviorHandler(__Gen_Delegate_Imp9);
		}
		if (type == typeof(System.Action<UnityGameFramework.Runtime.EntityLogic,UnityEngine.Transform,System.Object>))
		{
			return new System.Action<UnityGameFramework.Runtime.EntityLogic,UnityEngine.Transform,System.Object>(__Gen_Delegate_Imp10);
		}
		if (type == typeof(System.EventHandler<GameFramework.Event.GameEventArgs>))
		{
			return new System.EventHandler<GameFramework.Event.GameEventArgs>(__Gen_Delegate_Imp11);
		}
		if (type == typeof(System.Action<UnityGameFramework.Runtime.EntityLogic,System.Object>))
		{
			return new System.Action<UnityGameFramework.Runtime.EntityLogic,System.Object>(__Gen_Delegate_Imp12);
		}
		// The success, failure and update asset callbacks get three different Imp methods because
		// their parameter lists differ.
		if (type == typeof(GameFramework.Resource.LoadAssetSuccessCallback))
		{
			return new GameFramework.Resource.LoadAssetSuccessCallback(__Gen_Delegate_Imp13);
		}
		if (type == typeof(GameFramework.Resource.LoadAssetFailureCallback))
		{
			return new GameFramework.Resource.LoadAssetFailureCallback(__Gen_Delegate_Imp14);
		}
		if (type == typeof(GameFramework.Resource.LoadAssetUpdateCallback))
		{
			return new GameFramework.Resource.LoadAssetUpdateCallback(__Gen_Delegate_Imp15);
		}
		// LoadSceneSuccess and LoadSceneUpdate reuse Imp15, the same method built for
		// LoadAssetUpdateCallback.
		if (type == typeof(Game.Runtime.LoadSceneSuccess))
		{
			return new Game.Runtime.LoadSceneSuccess(__Gen_Delegate_Imp15);
		}
		if (type == typeof(Game.Runtime.LoadSceneUpdate))
		{
			return new Game.Runtime.LoadSceneUpdate(__Gen_Delegate_Imp15);
		}
		if (type == typeof(GameFramework.Resource.LoadAssetDependencyAssetCallback))
		{
			return new GameFramework.Resource.LoadAssetDependencyAssetCallback(__Gen_Delegate_Imp16);
		}
		if (type == typeof(UnityEngine.Application.LogCallback))
		{
			return new UnityEngine.Application.LogCallback(__Gen_Delegate_Imp17);
		}
		if (type == typeof(Game.Runtime.LoadSceneFailure))
		{
			return new Game.Runtime.LoadSceneFailure(__Gen_Delegate_Imp18);
		}
		if (type == typeof(Game.Runtime.WebRequestExtensionStart))
		{
			return new Game.Runtime.WebRequestExtensionStart(__Gen_Delegate_Imp19);
		}
		if (type == typeof(Game.Runtime.WebRequestExtensionSuccess))
		{
			return new Game.Runtime.WebRequestExtensionSuccess(__Gen_Delegate_Imp20);
		}
		if (type == typeof(Game.Runtime.WebRequestExtensionFailure))
		{
			return new Game.Runtime.WebRequestExtensionFailure(__Gen_Delegate_Imp21);
		}
		if (type == typeof(FairyGUI.EventCallback1))
		{
			return new FairyGUI.EventCallback1(__Gen_Delegate_Imp22);
		}
		if (type == typeof(FairyGUI.GTweenCallback1))
		{
			return new FairyGUI.GTweenCallback1(__Gen_Delegate_Imp23);
		}
		if (type == typeof(FairyGUI.ListItemRenderer))
		{
			return new FairyGUI.ListItemRenderer(__Gen_Delegate_Imp24);
		}
		if (type == typeof(FairyGUI.ListItemProvider))
		{
			return new FairyGUI.ListItemProvider(__Gen_Delegate_Imp25);
		}
		// A null result, rather than an exception, reports that no Imp method here fits the
		// requested type.
		return null;
	}
}
}
