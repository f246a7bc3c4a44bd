/*
 * Carries a Lua-side event id and payload through the framework event system for XLuaComponent's
 * event pool.
 */
using GameFramework.Event;

public class LuaEventArgs : GameEventArgs
{
    public static readonly int EventId = typeof(LuaEventArgs).GetHashCode();

    public LuaEventArgs()
    {
    }

    /// <summary>
    /// 编号。
    /// </summary>
    public override int Id
    {
        get
        {
            return EventId;
        }
    }

    public int LuaEventID
    {
        get;
        private set;
    }
    /// <summary>
    /// 用户自定义数据。
    /// </summary>
    public object UserData
    {
        get;
        private set;
    }

    public LuaEventArgs Fill(int luaEventid, object userData)
    {
        LuaEventID = luaEventid;
        UserData = userData;
        return this;
    }

    public override void Clear()
    {
        // Resets to -1 and null when pooled, so a reused instance holds no stale payload
        // reference.
        LuaEventID = -1;
        UserData = null;
    }
}
