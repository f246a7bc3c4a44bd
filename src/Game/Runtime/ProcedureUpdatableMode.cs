/*
 * Runs the hot-update stage before preloading. RequestServerInfos downloads a JSON version
 * descriptor that may send the player to an app download; otherwise CheckVersion updates the
 * version list if needed and CheckResources asks the resource manager which files to fetch.
 * CheckResourcesComplete confirms and starts the download, while four subscribed update events
 * feed per-file byte counts into the progress bar and count successes and final failures. OnUpdate
 * offers a retry once every file is accounted for with failures, and moves to ProcedurePreLoad
 * once nothing needs updating or the download ends without errors. Each network step retries
 * through a dialog, rotating to the next URL.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityGameFramework.Runtime;
using GameFramework.Fsm;
using GameFramework.Procedure;
using GameFramework.Resource;
using GameFramework.Event;

namespace Game.Runtime
{
    public class ProcedureUpdatableMode : ProcedureBase
    {
        /// <summary>
        /// Bytes downloaded so far for one resource, keyed by its Name; RefreshProgress sums Length
        /// over all entries.
        /// </summary>
        private class UpdateLengthData
        {
            private readonly string m_Name;

            public UpdateLengthData(string name)
            {
                m_Name = name;
            }

            public string Name
            {
                get
                {
                    return m_Name;
                }
            }

            public int Length
            {
                get;
                set;
            }
        }

        /// <summary>
        /// One entry per resource currently counted toward progress; cleared whenever a resource
        /// check completes.
        /// </summary>
        private List<UpdateLengthData> m_UpdateLengthData = new List<UpdateLengthData>();
        /// <summary>
        /// Total compressed download size from the last resource check, used as the progress bar
        /// maximum.
        /// </summary>
        private long m_UpdateTotalZipLength = 0L;
        private int m_UpdateSuccessCount = 0;
        private bool m_UpdateAllComplete = false;
        /// <summary>
        /// Number of files the last check said need updating; OnUpdate compares it with
        /// m_UpdateSuccessCount plus m_UpdateErrorCount.
        /// </summary>
        private int m_UpdateCount = 0;
        private int m_UpdateErrorCount = 0;
        private ResourceVersionInfo versionInfo;
        /// <summary>
        /// Base URLs for the version descriptor, tried in rotation; when the array is empty, the
        /// resource manager's current UpdatePrefixUri is used instead.
        /// </summary>
        private string[] m_ServerInfoUrl = new string[]{
            "http://patch.cdn.example/bq",
            "http://res.cdn.example/bq"
        };
        /// <summary>
        /// Three separate rotation counters, one each for the descriptor request, the version list
        /// check and the resource check, so each retry of a step moves to that step's next URL.
        /// </summary>
        private int m_ServerInfoCount = 0;
        private int m_CheckVersionCount = 0;
        private int m_CheckResourcesCount = 0;
        /// <summary>
        /// Set by the failure retry dialog so the next CheckResourcesComplete starts the download
        /// without asking again.
        /// </summary>
        private bool IsReCheckResources = false;
        private bool IsDone;

        public override bool UseNative
        {
            get
            {
                return true;
            }
        }

        protected override void OnEnter(IFsm<IProcedureManager> procedureOwner)
        {
            base.OnEnter(procedureOwner);
            // Per-round counters and progress entries are reset on each entry; the URL rotation
            // counters and IsReCheckResources are not.
            m_UpdateAllComplete = false;
            m_UpdateCount = 0;
            m_UpdateTotalZipLength = 0L;
            m_UpdateErrorCount = 0;
            m_UpdateSuccessCount = 0;
            m_UpdateLengthData.Clear();
            ClientApp.Event.Subscribe(ResourceUpdateStartEventArgs.EventId, OnResourceUpdateStart);
            ClientApp.Event.Subscribe(ResourceUpdateChangedEventArgs.EventId, OnResourceUpdateChanged);
            ClientApp.Event.Subscribe(ResourceUpdateSuccessEventArgs.EventId, OnResourceUpdateSuccess);
            ClientApp.Event.Subscribe(ResourceUpdateFailureEventArgs.EventId, OnResourceUpdateFailure);
            RequestServerInfos();
        }


        /// <summary>
        /// 獲取資源服務器列表
        /// </summary>
        private void RequestServerInfos()
        {
            // Without a network the request is not sent; the dialog's OK calls this method again,
            // which repeats the check.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                LoadingUILogic.Instance.OKBox("網絡不通，情檢查網絡!", () =>
                {
                    RequestServerInfos();
                });
                return;
            }
            string serverUrl = ClientApp.Resource.UpdatePrefixUri;
            if (m_ServerInfoUrl.Length > 0)
            {
                // Round-robin pick: with two URLs the first call uses index 0, a retry index 1,
                // and the next retry index 0 again.
                int id = m_ServerInfoCount % m_ServerInfoUrl.Length;
                serverUrl = m_ServerInfoUrl[id];
                m_ServerInfoCount++;
            }
            // An app version of 1.2.3 becomes 1_2_3, and 1_2_3_debug in a debug build.
            string version = Application.version.Replace('.', '_');
            if (Debug.isDebugBuild)
            {
                version += "_debug";
            }
            string url = string.Empty;
            // Android and both editors request the _and_ descriptor and iPhone the _ios_ one; any
            // other platform leaves url empty.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
            {
                url = $"{serverUrl}/GameResourceVersion_and_{version}.cfg";
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                url = $"{serverUrl}/GameResourceVersion_and_{version}.cfg";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                url = $"{serverUrl}/GameResourceVersion_ios_{version}.cfg";
            }
            ClientApp.SDK.CallDataTracking("cdnstart", $"url:{url}");
            WebRequestEvent webRequest = new WebRequestEvent();
            webRequest.OnSuccess = (SerialId, bytes) =>
            {
                string json = System.Text.Encoding.UTF8.GetString(AssetUtility.CleanUTF8Bom(bytes));
                Debug.Log("json: " + json);
                // The descriptor is stored both on ClientApp and in the field that CheckVersion
                // and CheckResources read.
                ResourceVersionInfo versionInfo = GameFramework.Utility.Json.ToObject<ResourceVersionInfo>(json);
                ClientApp.resourceVersionInfo = versionInfo;
                this.versionInfo = versionInfo;

                Action backCall = () =>
                {
                    CheckVersion();
                };

                if (!string.IsNullOrEmpty(versionInfo.AppUpdateUrl))
                {
                    // The URL template gets the SDK agent as {0} and the channel as {1}.
                    string AppUpdateUrl = string.Format(versionInfo.AppUpdateUrl, ClientApp.SDK.Agent, ClientApp.SDK.Channel);
                    if (!versionInfo.ForceUpdateApp)
                    {
                        // Optional update: accepting opens the download page and quits, declining
                        // carries on with CheckVersion.
                        LoadingUILogic.Instance.YesNOBox("遊戲有更新是否前往下載?", (ok) =>
                        {
                            if (ok)
                            {
                                Application.OpenURL(AppUpdateUrl);
                                Application.Quit();
                            }
                            else
                            {
                                backCall();
                            }
                        });
                    }
                    else
                    {
                        // Forced update: the only choice opens the download page and quits, so the
                        // update flow does not continue.
                        LoadingUILogic.Instance.OKBox("遊戲有更新前往下載", () =>
                        {
                            Application.OpenURL(AppUpdateUrl);
                            Application.Quit();
                        });
                    }
                }
                else
                {
                    backCall();
                }
            };

            webRequest.OnFailure = (SerialId, errorMsg) =>
            {
                LoadingUILogic.Instance.OKBox("請求下載服務器失敗, 檢查網絡環境點擊確定重新請求!", () =>
                {
                    RequestServerInfos();
                });
                ClientApp.SDK.CallDataTracking("cdnFail");
            };
            Debug.LogWarning("请求下载列表: " + url);
            LoadingUILogic.Instance.SetProgress("請求補丁版本資訊", 0, 1, FairyGUI.ProgressTitleType.Percent);
            // The current tick count is appended as a query so each request URL is distinct.
            ClientApp.WebRequest.AddWebRequest(url + "?" + DateTime.Now.Ticks, webRequest);
        }

        private void CheckVersion()
        {
            if (versionInfo == null)
            {
                return;
            }
            string version = Application.version.Replace('.', '_');
            ClientApp.Resource.UpdateAlternatePrefixUri = string.Empty;
            if (versionInfo.UpdateUrl.Length > 0)
            {
                int id = m_CheckVersionCount % versionInfo.UpdateUrl.Length;
                ClientApp.Resource.UpdatePrefixUri = versionInfo.UpdateUrl[id];
                m_CheckVersionCount++;
            }
            // The resource version is appended without the debug suffix: app 1.2.3 with internal
            // version 45 gives 1_2_3_45.
            ClientApp.Version = version + "_" + versionInfo.InternalResourceVersion;
            LoadingUILogic.Instance.SetVer("ver." + ClientApp.Version);
            ClientApp.SDK.CallPlatformAction("SDK_PlatformCallback", "logCustomInfo", "checkUpdate#" + ClientApp.SDK.UniqueId);
            CheckVersionListResult result = ClientApp.Resource.CheckVersionList(versionInfo.InternalResourceVersion);
            // Only a list that needs updating is downloaded, passing the descriptor's lengths and
            // hash codes; every other result goes straight to CheckResources.
            if (result == CheckVersionListResult.NeedUpdate)
            {
                var listcbs = new UpdateVersionListCallbacks(OnListUpdateSuccess, OnListUpdateFailure);
                ClientApp.Resource.UpdateVersionList(versionInfo.VersionListLength, versionInfo.VersionListHashCode, versionInfo.VersionListZipLength, versionInfo.VersionListZipHashCode, listcbs);
            }
            else
            {
                CheckResources();
            }
        }

        protected override void OnUpdate(IFsm<IProcedureManager> procedureOwner, float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(procedureOwner, elapseSeconds, realElapseSeconds);
            // Polled each frame; the state changes once ProcessUpdateResourcesComplete has set the
            // flag.
            if (m_UpdateAllComplete)
            {
                ChangeState<ProcedurePreLoad>(procedureOwner);
            }
            // When every file has either succeeded or finally failed and any failed, a retry
            // dialog is shown. Resetting the error count first makes the sums differ, so it shows
            // once: with 5 files, 3 successes and 2 failures, 3+0 no longer equals 5 on the next
            // frame.
            if (m_UpdateSuccessCount + m_UpdateErrorCount == m_UpdateCount)
            {
                if (m_UpdateErrorCount > 0)
                {
                    m_UpdateErrorCount = 0;
                    LoadingUILogic.Instance.OKBox("有資源更新失敗，檢查網絡環境點擊確定重新更新!", () =>
                    {
                        // 资源更新有失败的
                        IsReCheckResources = true;
                        CheckResources();
                    });
                }
            }
        }

        /// <summary>
        /// 检查资源
        /// </summary>
        private void CheckResources()
        {
            // Rotates through the descriptor's update URLs with its own counter, so a resource
            // retry moves to the next URL independently of CheckVersion.
            if (versionInfo.UpdateUrl.Length > 0)
            {
                int id = m_CheckResourcesCount % versionInfo.UpdateUrl.Length;
                ClientApp.Resource.UpdatePrefixUri = versionInfo.UpdateUrl[id];
                m_CheckResourcesCount++;
            }
            ClientApp.Resource.CheckResources(CheckResourcesComplete);
        }

        /// <summary>
        /// 版本列表更新成功
        /// </summary>
        private void OnListUpdateSuccess(string downloadPath, string downloadUri)
        {
            CheckResources();
        }

        /// <summary>
        /// 版本列表更新失败
        /// </summary>
        private void OnListUpdateFailure(string downloadUri, string errorMessage)
        {
            // Retrying reruns CheckVersion, which advances to the next update URL before checking
            // the list again.
            LoadingUILogic.Instance.OKBox("獲取更新列表失敗, 檢查網絡環境點擊確定重新請求!", () =>
            {
                CheckVersion();
            });
            ClientApp.SDK.CallDataTracking("cdnFail", $"url:{downloadUri}");
        }

        private void RefreshProgress()
        {
            // Sums the bytes recorded for each tracked resource: entries at 300 and 200 with a
            // total of 1000 show 500 of 1000.
            long currentLength = 0;
            for (int i = 0; i < m_UpdateLengthData.Count; i++)
            {
                currentLength += m_UpdateLengthData[i].Length;
            }
            LoadingUILogic.Instance.SetProgress("更新中", currentLength, m_UpdateTotalZipLength);
        }

        private void OnResourceUpdateStart(object sender, GameEventArgs e)
        {
            ResourceUpdateStartEventArgs ne = (ResourceUpdateStartEventArgs)e;
            // A name already tracked is a restarted download, so its count goes back to 0; a new
            // name is added with length 0 and no refresh.
            for (int i = 0; i < m_UpdateLengthData.Count; i++)
            {
                if (m_UpdateLengthData[i].Name == ne.Name)
                {
                    m_UpdateLengthData[i].Length = 0;
                    RefreshProgress();
                    return;
                }
            }
            m_UpdateLengthData.Add(new UpdateLengthData(ne.Name));
        }


        private void OnResourceUpdateChanged(object sender, GameEventArgs e)
        {
            ResourceUpdateChangedEventArgs ne = (ResourceUpdateChangedEventArgs)e;
            // Change events for names not yet tracked are ignored.
            for (int i = 0; i < m_UpdateLengthData.Count; i++)
            {
                if (m_UpdateLengthData[i].Name == ne.Name)
                {
                    m_UpdateLengthData[i].Length = ne.CurrentLength;
                    RefreshProgress();
                    return;
                }
            }
        }

        private void OnResourceUpdateSuccess(object sender, GameEventArgs e)
        {
            ResourceUpdateSuccessEventArgs ne = (ResourceUpdateSuccessEventArgs)e;
            for (int i = 0; i < m_UpdateLengthData.Count; i++)
            {
                if (m_UpdateLengthData[i].Name == ne.Name)
                {
                    // On success the entry is set to its full zipped length, so the bar reaches
                    // that file's share.
                    m_UpdateLengthData[i].Length = ne.ZipLength;
                    m_UpdateSuccessCount++;
                    RefreshProgress();
                    return;
                }
            }
        }

        private void OnResourceUpdateFailure(object sender, GameEventArgs e)
        {
            ResourceUpdateFailureEventArgs ne = (ResourceUpdateFailureEventArgs)e;
            // Once retries are exhausted the file counts as a final error and its entry stays,
            // keeping its partial bytes in the progress; an earlier failure removes the entry so
            // the retry's start event adds it afresh.
            if (ne.RetryCount >= ne.TotalRetryCount)
            {
                m_UpdateErrorCount++;
                ClientApp.SDK.CallDataTracking("updaterror");
                return;
            }
            for (int i = 0; i < m_UpdateLengthData.Count; i++)
            {
                if (m_UpdateLengthData[i].Name == ne.Name)
                {
                    m_UpdateLengthData.Remove(m_UpdateLengthData[i]);
                    RefreshProgress();
                    return;
                }
            }
        }

        /// <summary>
        /// ProcessUpdateResourcesComplete
        /// </summary>
        private void ProcessUpdateResourcesComplete()
        {
            m_UpdateAllComplete = true;
        }

        /// <summary>
        /// 检查全部资源之后回调
        /// </summary>
        /// <param name="needUpdateResources"></param>
        /// <param name="removedCount"></param>
        /// <param name="updateCount"></param>
        /// <param name="updateTotalLength"></param>
        /// <param name="updateTotalZipLength"></param>
        private void CheckResourcesComplete(bool needUpdateResources, int removedCount, int updateCount, int updateTotalLength, int updateTotalZipLength)
        {
            // Every completed check starts a new round: counters and per-file entries are reset to
            // this check's numbers.
            m_UpdateSuccessCount = 0;
            m_UpdateErrorCount = 0;
            m_UpdateCount = updateCount;
            m_UpdateTotalZipLength = updateTotalZipLength;
            m_UpdateLengthData.Clear();

            // Nothing to download marks the stage complete at once.
            if (!needUpdateResources)
            {
                ProcessUpdateResourcesComplete();
                return;
            }

            LoadingUILogic.Instance.SetProgress("更新中", 0, m_UpdateTotalZipLength);
            // A retry after failures skips the confirmation dialog.
            if (IsReCheckResources)
            {
                ClientApp.Resource.UpdateResources(OnAllComplete);
                return;
            }

            // Size text uses integer division: 5,000,000 bytes becomes 4882 KB, then 4 MB, while
            // mb keeps the fractional 4.77 for the disk check.
            int current = updateTotalZipLength;
            double mb = current / 1024.0 / 1024.0;
            string sizeText = string.Empty;
            sizeText = current + "B";
            if (current > 1024)
            {
                current = current / 1024;
                sizeText = current + "KB";
            }
            if (current > 1024)
            {
                current = current / 1024;
                sizeText = current + "MB";
            }
            string msg = string.Empty;
            // Low disk space takes priority over the mobile data warning; DiskSpace is converted
            // to a double and compared with the size in megabytes.
            if (Convert.ToDouble(ClientApp.SDK.DiskSpace) < mb)
            {
                msg = "存儲空間不足。資源下載需要[color=#3b9f2e]" + sizeText + "[/color]以上的空間\n您確定要繼續下載嗎？";
            }
            else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                msg = "您需要更新資源嗎？ \n[color=#3b9f2e](非wifi 環境中)[/color]\n您需要更新資源:" + sizeText;
            }
            else
            {
                msg = "需要更新資源: " + sizeText;
            }
            LoadingUILogic.Instance.YesNOBox(msg, (ok) =>
            {
                if (ok)
                {
                    ClientApp.SDK.CallDataTracking("updating");
                    ClientApp.Resource.UpdateResources(OnAllComplete);
                    LoadingUILogic.Instance.IsShowSpeed = true;
                }
                else
                {
                    // Declining the download quits the app.
                    Application.Quit();
                }
            });
        }

        /// <summary>
        /// 更新全部成功
        /// </summary>
        private void OnAllComplete()
        {
            ClientApp.SDK.CallPlatformAction("SDK_PlatformCallback", "logCustomInfo", "updateOver#" + ClientApp.SDK.UniqueId);
            ClientApp.SDK.CallDataTracking("updated");
            LoadingUILogic.Instance.IsShowSpeed = false;
            // With any final errors the stage is not completed here; OnUpdate's retry dialog
            // handles that case.
            if (m_UpdateErrorCount == 0)
            {
                ProcessUpdateResourcesComplete();
                ClientApp.SDK.CallDataTracking("cdnend");
            }
        }

        protected override void OnLeave(IFsm<IProcedureManager> procedureOwner, bool isShutdown)
        {
            // Unsubscribes the four handlers added in OnEnter.
            base.OnLeave(procedureOwner, isShutdown);
            ClientApp.Event.Unsubscribe(ResourceUpdateStartEventArgs.EventId, OnResourceUpdateStart);
            ClientApp.Event.Unsubscribe(ResourceUpdateChangedEventArgs.EventId, OnResourceUpdateChanged);
            ClientApp.Event.Unsubscribe(ResourceUpdateSuccessEventArgs.EventId, OnResourceUpdateSuccess);
            ClientApp.Event.Unsubscribe(ResourceUpdateFailureEventArgs.EventId, OnResourceUpdateFailure);
        }


    }

}
