/*
 * Carries the name of a Lua script and an optional user object; as scene-load user data, it makes
 * SceneLoadEventRegister attach a SceneLogic running that script.
 */
using Game.Runtime;

namespace Game.Runtime
{
    /// <summary>
    /// Lua配置场景加载
    /// </summary>
    public class SceneLuaData
    {
        /// <summary>
        /// lua脚本名
        /// </summary>
        public string fn = string.Empty;

        /// <summary>
        /// 用户数据
        /// </summary>
        public object userData;

        private SceneLuaData()
        {
        }

        public SceneLuaData(string fn)
        {
            this.fn = fn;
        }

        public SceneLuaData(string fn, object userData)
        {
            this.fn = fn;
            this.userData = userData;
        }
    }
}
