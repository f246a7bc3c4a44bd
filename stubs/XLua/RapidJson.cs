// Stand-in for XLua's builtin "rapidjson" Lua module (encode/decode handed to LitJson).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    /// <summary>
    /// require("rapidjson") gives { encode(value [, {pretty=, sort_keys=}]), decode(text), null, object(t), array(t) }.
    /// A table whose keys are exactly 1..n (n > 0), or one marked by array(), encodes as a JSON array;
    /// decode gives nested tables, with JSON null as rapidjson.null inside containers.
    /// </summary>
    internal static class RapidJson
    {
        static readonly LuaDLL.lua_CSFunction s_Encode = Encode;
        static readonly LuaDLL.lua_CSFunction s_Decode = Decode;
        static readonly LuaDLL.lua_CSFunction s_Object = L => Mark(L, "object");
        static readonly LuaDLL.lua_CSFunction s_Array = L => Mark(L, "array");

        internal static int Open(IntPtr L)
        {
            ObjectTranslator tr = ObjectTranslatorPool.Instance.Find(L);
            LuaAPI.lua_createtable(L, 0, 5);
            tr.PushFunction(L, s_Encode);
            LuaAPI.lua_setfield(L, -2, "encode");
            tr.PushFunction(L, s_Decode);
            LuaAPI.lua_setfield(L, -2, "decode");
            tr.PushFunction(L, s_Object);
            LuaAPI.lua_setfield(L, -2, "object");
            tr.PushFunction(L, s_Array);
            LuaAPI.lua_setfield(L, -2, "array");
            LuaAPI.lua_pushlightuserdata(L, IntPtr.Zero);
            LuaAPI.lua_setfield(L, -2, "null");
            return 1;
        }

        static int Mark(IntPtr L, string kind)
        {
            if (LuaAPI.lua_type(L, 1) != LuaTypes.LUA_TTABLE)
            {
                LuaAPI.lua_settop(L, 0);
                LuaAPI.lua_createtable(L, 0, 0);
            }
            LuaAPI.lua_settop(L, 1);
            LuaAPI.lua_createtable(L, 0, 1);
            LuaAPI.lua_pushstring(L, kind);
            LuaAPI.lua_setfield(L, -2, "__jsontype");
            LuaAPI.lua_setmetatable(L, 1);
            return 1;
        }

        static int Encode(IntPtr L)
        {
            bool pretty = false, sortKeys = false;
            if (LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TTABLE)
            {
                LuaAPI.lua_getfield(L, 2, "pretty");
                pretty = LuaAPI.lua_toboolean(L, -1);
                LuaAPI.lua_getfield(L, 2, "sort_keys");
                sortKeys = LuaAPI.lua_toboolean(L, -1);
                LuaAPI.lua_pop(L, 2);
            }
            LuaAPI.lua_settop(L, 1);
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            JsonWriter writer = new JsonWriter(text) { PrettyPrint = pretty };
            string error = Write(L, 1, writer, sortKeys, 0);
            if (error != null)
            {
                return LuaAPI.luaL_error(L, error);
            }
            LuaAPI.lua_pushstring(L, text.ToString());
            return 1;
        }

        static string Write(IntPtr L, int idx, JsonWriter w, bool sortKeys, int depth)
        {
            if (depth > 64)
            {
                return "nested too depth";
            }
            LuaAPI.lua_checkstack(L, 4);
            switch (LuaAPI.lua_type(L, idx))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    w.Write((string)null);
                    return null;
                case LuaTypes.LUA_TBOOLEAN:
                    w.Write(LuaAPI.lua_toboolean(L, idx));
                    return null;
                case LuaTypes.LUA_TNUMBER:
                    if (LuaAPI.lua_isinteger(L, idx) != 0)
                    {
                        w.Write(LuaAPI.lua_tointegerx(L, idx, IntPtr.Zero));
                    }
                    else
                    {
                        double d = LuaAPI.lua_tonumberx(L, idx, IntPtr.Zero);
                        if (double.IsNaN(d) || double.IsInfinity(d))
                        {
                            return "error while encoding a number: NaN or Inf";
                        }
                        w.Write(d);
                    }
                    return null;
                case LuaTypes.LUA_TSTRING:
                    w.Write(LuaAPI.lua_tostring(L, idx));
                    return null;
                case LuaTypes.LUA_TTABLE:
                    return WriteTable(L, LuaAPI.lua_absindex(L, idx), w, sortKeys, depth);
                default:
                    return "value type : " + LuaAPI.lua_type(L, idx) + " is not supported by rapidjson.encode";
            }
        }

        static string WriteTable(IntPtr L, int idx, JsonWriter w, bool sortKeys, int depth)
        {
            string marked = null;
            if (LuaAPI.lua_getmetatable(L, idx) != 0)
            {
                LuaAPI.lua_getfield(L, -1, "__jsontype");
                marked = LuaAPI.lua_tostring(L, -1);
                LuaAPI.lua_pop(L, 2);
            }
            int n = (int)LuaAPI.lua_rawlen(L, idx);
            int count = 0;
            bool onlyIndices = true;
            List<KeyValuePair<string, int>> keys = new List<KeyValuePair<string, int>>();
            LuaAPI.lua_pushnil(L);
            while (LuaAPI.lua_next(L, idx) != 0)
            {
                count++;
                LuaAPI.lua_pop(L, 1);
                if (LuaAPI.lua_type(L, -1) == LuaTypes.LUA_TSTRING)
                {
                    onlyIndices = false;
                }
                else if (LuaAPI.lua_isinteger(L, -1) == 0)
                {
                    if (LuaAPI.lua_type(L, -1) != LuaTypes.LUA_TNUMBER)
                    {
                        LuaAPI.lua_pop(L, 1);
                        return "table key must be a number or a string";
                    }
                    onlyIndices = false;
                }
            }
            bool isArray = marked == "array" || (marked != "object" && onlyIndices && count == n && n > 0);
            if (isArray)
            {
                w.WriteArrayStart();
                for (int i = 1; i <= n; i++)
                {
                    LuaAPI.lua_rawgeti(L, idx, i);
                    string e = Write(L, LuaAPI.lua_gettop(L), w, sortKeys, depth + 1);
                    LuaAPI.lua_pop(L, 1);
                    if (e != null)
                    {
                        return e;
                    }
                }
                w.WriteArrayEnd();
                return null;
            }
            // Collect the keys as text (numbers become their decimal form), optionally sorted.
            List<string> names = new List<string>();
            LuaAPI.lua_pushnil(L);
            while (LuaAPI.lua_next(L, idx) != 0)
            {
                LuaAPI.lua_pop(L, 1);
                names.Add(KeyText(L, -1));
            }
            if (sortKeys)
            {
                names.Sort(string.CompareOrdinal);
            }
            w.WriteObjectStart();
            foreach (string name in names)
            {
                w.WritePropertyName(name);
                LuaAPI.lua_pushstring(L, name);
                LuaAPI.lua_rawget(L, idx);
                if (LuaAPI.lua_type(L, -1) == LuaTypes.LUA_TNIL)
                {
                    long k;
                    LuaAPI.lua_pop(L, 1);
                    if (long.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out k))
                    {
                        LuaAPI.lua_rawgeti(L, idx, k);
                    }
                    else
                    {
                        LuaAPI.lua_pushnumber(L, double.Parse(name, CultureInfo.InvariantCulture));
                        LuaAPI.lua_rawget(L, idx);
                    }
                }
                string e = Write(L, LuaAPI.lua_gettop(L), w, sortKeys, depth + 1);
                LuaAPI.lua_pop(L, 1);
                if (e != null)
                {
                    return e;
                }
            }
            w.WriteObjectEnd();
            return null;
        }

        static string KeyText(IntPtr L, int idx)
        {
            if (LuaAPI.lua_type(L, idx) == LuaTypes.LUA_TSTRING)
            {
                return LuaAPI.lua_tostring(L, idx);
            }
            if (LuaAPI.lua_isinteger(L, idx) != 0)
            {
                return LuaAPI.lua_tointegerx(L, idx, IntPtr.Zero).ToString(CultureInfo.InvariantCulture);
            }
            return LuaAPI.lua_tonumberx(L, idx, IntPtr.Zero).ToString("R", CultureInfo.InvariantCulture);
        }

        static int Decode(IntPtr L)
        {
            string text = LuaAPI.lua_tostring(L, 1);
            if (text == null)
            {
                LuaAPI.lua_pushnil(L);
                LuaAPI.lua_pushstring(L, "expects a string");
                return 2;
            }
            JsonData data;
            try
            {
                JsonReader reader = new JsonReader(text);
                data = JsonMapper.ToObject(reader);
            }
            catch (Exception e)
            {
                LuaAPI.lua_pushnil(L);
                LuaAPI.lua_pushstring(L, e.Message);
                return 2;
            }
            if (data == null)
            {
                LuaAPI.lua_pushnil(L);
                return 1;
            }
            Push(L, data);
            return 1;
        }

        static void Push(IntPtr L, JsonData data)
        {
            LuaAPI.lua_checkstack(L, 3);
            if (data == null)
            {
                LuaAPI.lua_pushlightuserdata(L, IntPtr.Zero);
                return;
            }
            switch (data.GetJsonType())
            {
                case JsonType.Object:
                    LuaAPI.lua_createtable(L, 0, data.Count);
                    foreach (string key in data.Keys)
                    {
                        Push(L, data[key]);
                        LuaAPI.lua_setfield(L, -2, key);
                    }
                    break;
                case JsonType.Array:
                    LuaAPI.lua_createtable(L, data.Count, 0);
                    for (int i = 0; i < data.Count; i++)
                    {
                        Push(L, data[i]);
                        LuaAPI.lua_rawseti(L, -2, i + 1);
                    }
                    break;
                case JsonType.String: LuaAPI.lua_pushstring(L, (string)data); break;
                case JsonType.Int: LuaAPI.lua_pushinteger(L, (int)data); break;
                case JsonType.Long: LuaAPI.lua_pushinteger(L, (long)data); break;
                case JsonType.Double: LuaAPI.lua_pushnumber(L, (double)data); break;
                case JsonType.Boolean: LuaAPI.lua_pushboolean(L, (bool)data); break;
                default: LuaAPI.lua_pushlightuserdata(L, IntPtr.Zero); break;
            }
        }
    }
}
