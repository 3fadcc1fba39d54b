/*
 * Minimal bootstrap that sets Instance, keeps the app awake and running, and adds CallBackManager
 * and ServerModel.
 */
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model.server;
using UnityEngine;

namespace Assets.Main.src.app
{
    public class MainContextLite : MonoBehaviour
    {
        public static MainContextLite Instance;

        private void Awake()
        {
            Instance = this;
            Application.runInBackground = true;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            gameObject.AddComponent<CallBackManager>();
            gameObject.AddComponent<ServerModel>();

            // After 2 seconds it assigns a fresh default server config and only then adds
            // AdsHelper.
            CallBackManager.Instance.AddCallBack(2.0f, () =>
           {
               ServerModel.Instance.CurrentServerConfig = new ServerConfingVO();

               gameObject.AddComponent<AdsHelper>();
           });
        }

        private void Start()
        {
        }
    }
}
