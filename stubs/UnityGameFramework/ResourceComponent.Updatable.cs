// Stand-in for UnityGameFramework's ResourceComponent, updatable-mode part (replacement for UnityGameFramework).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GameFramework;
using GameFramework.Resource;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Updatable mode: the version list (format in ResourceUpdateVersionList) and the resources are fetched
    /// from UpdatePrefixUri into ReadWritePath (where LoadAsset finds them in Updatable mode, asset name =
    /// resource name). ReadWriteList.txt there names the resources verified or downloaded, one per line.
    /// Network results come back on the main thread (see NetworkMainThread).
    /// </summary>
    public partial class ResourceComponent
    {
        private const string ReadWriteListFileName = "ReadWriteList.txt";

        private readonly List<ResourceUpdateVersionList.Entry> m_ResourcesToUpdate = new List<ResourceUpdateVersionList.Entry>();
        private bool m_UpdatingResources;

        public string UpdatePrefixUri { get; set; }

        /// <summary>When set, every second attempt of a resource download uses this prefix instead.</summary>
        public string UpdateAlternatePrefixUri { get; set; }

        /// <summary>Attempts per resource before its ResourceUpdateFailure is final (RetryCount == TotalRetryCount).</summary>
        public int UpdateRetryCount { get; set; } = 3;

        /// <summary>Seconds before the version list download fails; 0 or less waits forever.</summary>
        public float UpdateVersionListTimeout { get; set; } = 30f;

        /// <summary>Count of resources waiting for UpdateResources after the last CheckResources.</summary>
        public int UpdateWaitingCount => m_ResourcesToUpdate.Count;

        public CheckVersionListResult CheckVersionList(int latestInternalResourceVersion)
        {
            ResourceUpdateVersionList versionList = ResourceUpdateVersionList.Load(ReadWritePath);
            if (versionList == null || versionList.InternalResourceVersion != latestInternalResourceVersion)
            {
                return CheckVersionListResult.NeedUpdate;
            }

            return CheckVersionListResult.Updated;
        }

        /// <summary>
        /// Downloads UpdatePrefixUri/VersionList.txt, checks its length and CRC-32 (the zip values are not
        /// used: the list is not compressed) and stores it in the read-write path.
        /// </summary>
        public void UpdateVersionList(int versionListLength, int versionListHashCode, int versionListZipLength, int versionListZipHashCode, UpdateVersionListCallbacks updateVersionListCallbacks)
        {
            if (updateVersionListCallbacks == null)
            {
                throw new GameFrameworkException("Update version list callbacks is invalid.");
            }

            string downloadUri = CombineUri(UpdatePrefixUri, ResourceUpdateVersionList.FileName);
            string downloadPath = Path.Combine(ReadWritePath, ResourceUpdateVersionList.FileName);
            NetworkMainThread dispatcher = NetworkMainThread.Current;
            WebRequestHttp.RequestAsync(downloadUri, null, null, UpdateVersionListTimeout).ContinueWith(t => dispatcher.Post(() =>
            {
                string errorMessage = null;
                if (!t.IsCompletedSuccessfully)
                {
                    errorMessage = t.Exception != null ? WebRequestHttp.Describe(t.Exception) : "Request cancelled.";
                }
                else
                {
                    byte[] bytes = t.Result;
                    int hashCode = ResourceUpdateVersionList.Crc32(bytes, bytes.Length);
                    if (bytes.Length != versionListLength)
                    {
                        errorMessage = "Version list length error, need " + versionListLength + ", downloaded " + bytes.Length + ".";
                    }
                    else if (hashCode != versionListHashCode)
                    {
                        errorMessage = "Version list hash code error, need " + versionListHashCode + ", downloaded " + hashCode + ".";
                    }
                    else
                    {
                        try
                        {
                            ResourceUpdateVersionList.Parse(bytes);
                            Directory.CreateDirectory(ReadWritePath);
                            File.WriteAllBytes(downloadPath, bytes);
                        }
                        catch (Exception exception)
                        {
                            errorMessage = exception.Message;
                        }
                    }
                }

                if (errorMessage == null)
                {
                    updateVersionListCallbacks.UpdateVersionListSuccessCallback(downloadPath, downloadUri);
                }
                else if (updateVersionListCallbacks.UpdateVersionListFailureCallback != null)
                {
                    updateVersionListCallbacks.UpdateVersionListFailureCallback(downloadUri, errorMessage);
                }
            }), TaskScheduler.Default);
        }

        /// <summary>
        /// Compares the read-write files with the version list there (length and CRC-32), deletes the
        /// resources no longer listed, and remembers the ones to update. The callback runs before returning.
        /// </summary>
        public void CheckResources(CheckResourcesCompleteCallback checkResourcesCompleteCallback)
        {
            if (checkResourcesCompleteCallback == null)
            {
                throw new GameFrameworkException("Check resources complete callback is invalid.");
            }

            string readWritePath = ReadWritePath;
            ResourceUpdateVersionList versionList = ResourceUpdateVersionList.Load(readWritePath);
            if (versionList == null)
            {
                throw new GameFrameworkException("There is no version list in '" + readWritePath + "'; update it first.");
            }

            HashSet<string> listed = new HashSet<string>();
            List<string> upToDate = new List<string>();
            m_ResourcesToUpdate.Clear();
            int updateTotalLength = 0;
            foreach (ResourceUpdateVersionList.Entry entry in versionList.Entries)
            {
                listed.Add(entry.Name);
                if (ResourceUpdateVersionList.TryHashFile(Path.Combine(readWritePath, entry.Name), out int length, out int hashCode)
                    && length == entry.Length && hashCode == entry.HashCode)
                {
                    upToDate.Add(entry.Name);
                }
                else
                {
                    m_ResourcesToUpdate.Add(entry);
                    updateTotalLength += entry.Length;
                }
            }

            int removedCount = 0;
            foreach (string name in ReadReadWriteList(readWritePath))
            {
                if (!listed.Contains(name))
                {
                    string path = Path.Combine(readWritePath, name);
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }

                    removedCount++;
                }
            }

            WriteReadWriteList(readWritePath, upToDate);
            // updateTotalLength is passed for both the total length and the total compressed
            // length, because resources here are downloaded uncompressed; UnityGameFramework
            // downloads zipped resources and reports their compressed total separately.
            checkResourcesCompleteCallback(m_ResourcesToUpdate.Count > 0, removedCount, m_ResourcesToUpdate.Count, updateTotalLength, updateTotalLength);
        }

        /// <summary>
        /// Downloads the resources CheckResources found, one after another, with ResourceUpdateStart/Changed/
        /// Success/Failure events; a failed resource is tried up to UpdateRetryCount times. The callback runs
        /// (one drain after the last Success) only when every resource was updated.
        /// </summary>
        public void UpdateResources(UpdateResourcesCompleteCallback updateResourcesCompleteCallback)
        {
            if (updateResourcesCompleteCallback == null)
            {
                throw new GameFrameworkException("Update resources complete callback is invalid.");
            }

            if (m_UpdatingResources)
            {
                throw new GameFrameworkException("Resources are being updated.");
            }

            List<ResourceUpdateVersionList.Entry> entries = new List<ResourceUpdateVersionList.Entry>(m_ResourcesToUpdate);
            string prefixUri = UpdatePrefixUri;
            string alternatePrefixUri = UpdateAlternatePrefixUri;
            string readWritePath = ReadWritePath;
            int totalRetryCount = Math.Max(1, UpdateRetryCount);
            m_UpdatingResources = true;
            NetworkMainThread dispatcher = NetworkMainThread.Current;

            void Finish(bool allUpdated)
            {
                m_UpdatingResources = false;
                if (allUpdated)
                {
                    m_ResourcesToUpdate.Clear();
                    dispatcher.Post(() => updateResourcesCompleteCallback());
                }
            }

            if (entries.Count == 0)
            {
                dispatcher.Post(() => Finish(true));
                return;
            }

            // Resources download one after another on a single worker task, while
            // UnityGameFramework's download manager runs several downloads at once.
            Task.Run(async () =>
            {
                bool updatedSoFar = true;
                for (int i = 0; i < entries.Count; i++)
                {
                    // The last resource's final event and the end of the update run in one main-thread action.
                    bool previous = updatedSoFar;
                    Action<bool> onFinalEvent = i == entries.Count - 1 ? updated => Finish(previous && updated) : (Action<bool>)null;
                    if (!await UpdateResource(dispatcher, entries[i], prefixUri, alternatePrefixUri, readWritePath, totalRetryCount, onFinalEvent).ConfigureAwait(false))
                    {
                        updatedSoFar = false;
                    }
                }
            });
        }

        private async Task<bool> UpdateResource(NetworkMainThread dispatcher, ResourceUpdateVersionList.Entry entry, string prefixUri, string alternatePrefixUri, string readWritePath, int totalRetryCount, Action<bool> onFinalEvent)
        {
            string downloadPath = Path.Combine(readWritePath, entry.Name);
            for (int attempt = 1; ; attempt++)
            {
                bool alternate = attempt % 2 == 0 && !string.IsNullOrEmpty(alternatePrefixUri);
                string downloadUri = CombineUri(alternate ? alternatePrefixUri : prefixUri, entry.Name);
                dispatcher.Post(() => NetworkMainThread.Fire(this, ResourceUpdateStartEventArgs.Create(entry.Name, downloadPath, downloadUri, 0, entry.Length, attempt - 1)));
                long current = 0L;
                int reported = 0;
                try
                {
                    long length = await WebRequestHttp.DownloadFileAsync(downloadUri, downloadPath, total =>
                    {
                        Interlocked.Exchange(ref current, total);
                        dispatcher.Post(() =>
                        {
                            int now = (int)Interlocked.Read(ref current);
                            if (now > reported)
                            {
                                reported = now;
                                NetworkMainThread.Fire(this, ResourceUpdateChangedEventArgs.Create(entry.Name, downloadPath, downloadUri, now, entry.Length));
                            }
                        });
                    }, CancellationToken.None).ConfigureAwait(false);
                    ResourceUpdateVersionList.TryHashFile(downloadPath, out int fileLength, out int hashCode);
                    if (length != entry.Length || fileLength != entry.Length)
                    {
                        File.Delete(downloadPath);
                        throw new IOException("Resource length error, need " + entry.Length + ", downloaded " + length + ".");
                    }

                    if (hashCode != entry.HashCode)
                    {
                        File.Delete(downloadPath);
                        throw new IOException("Resource hash code error, need " + entry.HashCode + ", downloaded " + hashCode + ".");
                    }

                    dispatcher.Post(() =>
                    {
                        AddToReadWriteList(readWritePath, entry.Name);
                        NetworkMainThread.Fire(this, ResourceUpdateSuccessEventArgs.Create(entry.Name, downloadPath, downloadUri, entry.Length, entry.Length));
                        onFinalEvent?.Invoke(true);
                    });
                    return true;
                }
                catch (Exception exception)
                {
                    string errorMessage = WebRequestHttp.Describe(exception);
                    int retryCount = attempt;
                    bool final = attempt >= totalRetryCount;
                    dispatcher.Post(() =>
                    {
                        NetworkMainThread.Fire(this, ResourceUpdateFailureEventArgs.Create(entry.Name, downloadUri, retryCount, totalRetryCount, errorMessage));
                        if (final)
                        {
                            onFinalEvent?.Invoke(false);
                        }
                    });
                    if (final)
                    {
                        return false;
                    }
                }
            }
        }

        private static string CombineUri(string prefixUri, string name)
        {
            string[] segments = name.Replace('\\', '/').Split('/');
            for (int i = 0; i < segments.Length; i++)
            {
                segments[i] = Uri.EscapeDataString(segments[i]);
            }

            return (prefixUri ?? string.Empty).TrimEnd('/') + "/" + string.Join("/", segments);
        }

        private static List<string> ReadReadWriteList(string readWritePath)
        {
            string path = Path.Combine(readWritePath, ReadWriteListFileName);
            List<string> names = new List<string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    if (line.Trim().Length > 0)
                    {
                        names.Add(line.Trim());
                    }
                }
            }

            return names;
        }

        private static void WriteReadWriteList(string readWritePath, List<string> names)
        {
            Directory.CreateDirectory(readWritePath);
            File.WriteAllLines(Path.Combine(readWritePath, ReadWriteListFileName), names);
        }

        private static void AddToReadWriteList(string readWritePath, string name)
        {
            List<string> names = ReadReadWriteList(readWritePath);
            if (!names.Contains(name))
            {
                names.Add(name);
                WriteReadWriteList(readWritePath, names);
            }
        }
    }
}
