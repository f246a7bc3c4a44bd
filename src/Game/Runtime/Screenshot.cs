/*
 * Renders a camera into an off-screen texture the size of the screen, encodes the pixels as PNG
 * and writes them to a fixed file name. It returns the full path of that file. If no camera is
 * given, the FairyGUI stage camera is used.
 */
using System.IO;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace Game.Runtime
{
    public class Screenshot : GameFrameworkComponent
    {
        public static string CaptureCamera(Camera camera = null)
        {
            if (camera == null)
                camera = FairyGUI.StageCamera.main;
            // 创建一个RenderTexture对象
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
            // 临时设置相关相机的targetTexture为rt, 并手动渲染相关相机
            camera.targetTexture = rt;
            // Renders into rt right now instead of waiting for the frame, so the pixels exist
            // before ReadPixels runs.
            camera.Render();
            // 激活这个rt, 并从中中读取像素。
            RenderTexture.active = rt;
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGBA32, false);
            screenShot.ReadPixels(rect, 0, 0);// 注：这个时候，它是从RenderTexture.active中读取像素
            screenShot.Apply();
            // 重置相关参数，以使用camera继续在屏幕上显示
            camera.targetTexture = null;
            // Undoing both assignments lets the camera draw to the screen again, and rt is
            // destroyed only after nothing points at it.
            RenderTexture.active = null;
            GameObject.Destroy(rt);            
            // 最后将这些纹理数据，成一个png图片文件
            byte[] bytes = screenShot.EncodeToPNG();
            GameObject.Destroy(screenShot);
            string filename = "/Screenshot.png";
            // iPhone and Android players write under persistentDataPath, and every other platform
            // writes under dataPath. The name never changes, so File.WriteAllBytes replaces the
            // previous shot each time.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                filename = $"{Application.persistentDataPath}" + filename;
            }
            else
            {
                filename = $"{Application.dataPath}" + filename;
            }

            File.WriteAllBytes(filename, bytes);
            return filename;
        }
    }
}
