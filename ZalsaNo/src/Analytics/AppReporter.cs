/*
 * A single shared instance collects the stored analytics sessions other than the current one,
 * builds a report from them and from device properties, and posts it over HTTP. On a 200 response,
 * the sessions it sent are deleted from storage. SendReport and HandleResponse both lock the
 * instance and share m_nextPostTime and completedAdCampaignKeys. SendReport stamps the time as it
 * posts, and the response callback resets it so the next call may post. ReportWithDelay can first
 * sleep for a configured number of seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.IO;


namespace Analytics
{
    class AppReporter
    {
        /// <summary>
        /// Created eagerly; the Instance getter only builds a new one if this field is null.
        /// </summary>
        static AppReporter s_instance = new AppReporter();
        
        const string C_AD_CAMPAIGN_COMPLETED_UPLOAD_URL = "https://data.analytics.example/aar.do";

        
        /// <summary>
        /// Target of every post; SetUploadUrl replaces it and ResetUploadUrl restores the constant.
        /// </summary>
        string m_uploadUrl;
        
        /// <summary>
        /// How long an unanswered post blocks new ones before SendReport proceeds anyway.
        /// </summary>
        TimeSpan m_minimumPostInterval;
        
        //sending data in progress
        //We want to ensure that we don't end up pushing the same data twice.
        DateTime m_nextPostTime;


        /// <summary>
        /// Ids of the sessions in the last report built, kept so HandleResponse can delete them on
        /// success. It is a lazy LINQ query over that report's list, and it is only reassigned when
        /// stored sessions were found.
        /// </summary>
        IEnumerable<string> completedAdCampaignKeys;

        private AppReporter()
        {
          
            m_uploadUrl = C_AD_CAMPAIGN_COMPLETED_UPLOAD_URL;

            // TimeSpan(days, hours, minutes, seconds), so three minutes.
            m_minimumPostInterval = new TimeSpan(0, 0, 3, 0);
            // MinValue means no post is pending.
            m_nextPostTime = DateTime.MinValue;
            

            Logger.Log("AdCampaignReporter is available and will upload to: " + m_uploadUrl);
        }

        public static AppReporter Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new AppReporter();
                }
                return s_instance;
            }
        }




        public void SetUploadUrl(string url)
        {
            m_uploadUrl = url;
            Logger.Log("Upload URL set to: " + m_uploadUrl);
        }

        public void ResetUploadUrl()
        {
            m_uploadUrl = C_AD_CAMPAIGN_COMPLETED_UPLOAD_URL;
            Logger.Log("Upload URL set to: " + m_uploadUrl);
        }
        
        public void ReportWithDelay()
        {
            // The setting is in seconds; for example, 5 becomes Thread.Sleep(5000), which blocks
            // the calling thread before the report is sent.
            if (Config.AdCampaignRetryTimer > 0)
            {
                Logger.Log("Ad Campaign Reporter is resuming. Waiting for: " + Config.AdCampaignRetryTimer);
                Thread.Sleep(Config.AdCampaignRetryTimer * 1000);
            }

            SendReport();
        }

        public void SendReport()
        {
            Logger.Log("AdCampaign: beginning post");

            lock (this)
            {
                // Proceeds if nothing is pending, or if the pending post began more than three
                // minutes ago. For example, with a post started at 10:00:00 and no response yet, a
                // call at 10:02:00 is skipped and one at 10:03:01 proceeds.
                if (m_nextPostTime == DateTime.MinValue || DateTime.Now.Subtract(m_nextPostTime) > m_minimumPostInterval)
                {
                    try{
                        var adCampaignsFromStorage = FetchAdCampaignsFromStorage();
                        Session lastSegment = null;

                        if (adCampaignsFromStorage != null && adCampaignsFromStorage.Count > 0) {
                            Logger.Log("fetched valid ad campaign, will send to the server now " + adCampaignsFromStorage.Count);
                            completedAdCampaignKeys = from ac in adCampaignsFromStorage select ac.Id;
                            // The last session in the stored list supplies the report's timestamp
                            // and version.
                            lastSegment = adCampaignsFromStorage[adCampaignsFromStorage.Count - 1];
                            Logger.Log("AC fetched is from this session?" + lastSegment.Id);
                        } else if (SessionTracker.Instance == null || SessionTracker.Instance.CurrentSession == null) {
                            Logger.Log("No AC from storage");
                        } else {
                            Logger.Log("No AC from storage, using current session");
                        }
                        
                        var adSegment = lastSegment;
                        DateTime timestamp;


                        // When there is no stored session, or the current session is the active
                        // one, the report is stamped with the current session's start time; with
                        // stored sessions and no current session, with the last stored one's.
                        if (adSegment == null || (SessionTracker.Instance.CurrentSession != null && SessionTracker.Instance.CurrentSession.Id.Equals(Config.CurrentSessionId)))
                        {
                            timestamp = SessionTracker.Instance.CurrentSession.StartTime;
                        }
                        else
                        {
                            timestamp =  adSegment.StartTime;
                        }

                        String version;
                        // Version comes from the last stored session if there was one, else from
                        // the current session.
                        if (adSegment == null)
                        {
                            version = SessionTracker.Instance.CurrentSession.AppVersion;
                        }
                        else
                        {
                            version = adSegment.AppVersion;
                        }
                        

                        var chargePoints = GenerateAdCampaignChargePoints();
                        var adCampaignData = new AnalyticsReport(Config.ApiKey, version, timestamp, chargePoints, adCampaignsFromStorage);
                        var uploader = new HttpUploader();
                        var outputStream = new MemoryStream();
                        // Serialized into memory so the size can be logged and the bytes handed to
                        // the uploader.
                        adCampaignData.WriteTo(new PayloadWriter(outputStream));

                        Logger.Log("AdCampaignReporter: posting " + m_uploadUrl + "\n" +
                            "\tAdCampaign record " + outputStream.Length + " bytes\n" +
                            "\tChargePoints " + (completedAdCampaignKeys == null ? "" : string.Join(", ", completedAdCampaignKeys.ToArray())));

                        // Set before posting, so another call arriving during the upload sees a
                        // post in progress.
                        m_nextPostTime = DateTime.Now;
                        
                        // HandleResponse is passed as the callback; it clears the pending state
                        // and deletes the sent sessions.
                        uploader.Post(new Uri(m_uploadUrl, UriKind.Absolute), outputStream.ToArray(), HandleResponse);
                        
                        Logger.Log("AdCampaign Data sent");
                            
                    }
                    catch (Exception ex)
                    {
                        // Any exception is logged and swallowed. If it happens after
                        // m_nextPostTime was set, new posts stay blocked until the interval
                        // passes.
                        Logger.Log(Logger.LogLevel.Error, "AdCampaign: exception preparing data to flush" + ex.StackTrace);
                    }
                }
                else
                {
                    Logger.Log("AdCampaign: a post is already in progress, skipping");
                }
            }
        }

        private List<Session> FetchAdCampaignsFromStorage()
        {
            // Loads every stored session; the result may be null or empty, and it is then returned
            // as is.
            List<Session> adCampaignSegments = TalvivikAnalytics.LoadAllSessions();

            //put only completed segments into the return value
            if (adCampaignSegments != null && adCampaignSegments.Count > 0 &&
                !String.IsNullOrEmpty(Config.CurrentSessionId))
            {
                // Removes the current session, so a session still in progress is neither reported
                // nor later deleted. The filter only runs when the list is non-empty and a current
                // session id is set.
                adCampaignSegments = adCampaignSegments.Where(seg => !seg.Id.Equals(Config.CurrentSessionId)).ToList();
            }
            
            return adCampaignSegments;
        }


        /// <summary>
        /// Callback for the upload; it takes the same lock as SendReport, so it cannot interleave
        /// with a report being built.
        /// </summary>
        public void HandleResponse(HttpWebResponse webresponse)
        {
            lock (this)
            {
                // Cleared on every outcome, including failure or no response, so a failed post can
                // be retried at once.
                m_nextPostTime = DateTime.MinValue;
                
                Logger.Log((webresponse != null)
                    ? "AdCampaign: post response from server on thread=" + webresponse.StatusCode.ToString()
                    : "AdCampaign: no response from server");

                // Only an exact 200 deletes data; any other status leaves the sessions stored for
                // the next report.
                if (webresponse != null && (int)webresponse.StatusCode == 200)
                {
                    if (completedAdCampaignKeys != null)
                    {
                        Logger.Log("Deleting stored ad campaign...");

                        // Enumerating the query reads the ids from the list of the report that was
                        // built last.
                        foreach (var key in completedAdCampaignKeys)
                        {
                            TalvivikAnalytics.DeleteSession(key);
                        }
                    }
                }
                if (webresponse != null)
                    webresponse.Close();
            }
        }

        private static List<VersionComponent> GenerateAdCampaignChargePoints()
        {
            List<VersionComponent> properties = new List<VersionComponent>();
            OperatingSystem currentOs = Environment.OSVersion;
            // The OS property carries the runtime's reported OS version.
            VersionComponent osProperty = DeviceProperties.CreateProperty("os", currentOs.Version);
            VersionComponent networkType;
            bool networceTypeAvailable = DeviceProperties.TryGetDeviceProperty("NetworkType", out networkType);
            VersionComponent cellularType;
            bool cellnetworceTypeAvailable = DeviceProperties.TryGetDeviceProperty("CellularNetworkType", out cellularType);
            // The network property joins both lookups with an underscore, giving values like
            // "wifi_none"; a lookup that failed counts as "none".
            VersionComponent networkProperty = DeviceProperties.CreateProperty("network", (networceTypeAvailable ? networkType.Value : "none") + "_" + (cellnetworceTypeAvailable ? cellularType.Value : "none"));

            properties.Add(osProperty);
            properties.Add(networkProperty);
            
            return properties;
        }

        /// <summary>
        /// Adds the named device property only if the lookup succeeds; missing keys are skipped
        /// silently.
        /// </summary>
        private static void AddFieldIfAvailable(List<VersionComponent> payloadList, string key)
        {
            VersionComponent property;
            if (!DeviceProperties.TryGetDeviceProperty(key, out property))
                return;
            payloadList.Add(property);
        }

        /// <summary>
        /// Same as AddFieldIfAvailable, but looks the key up among user properties.
        /// </summary>
        private static void AddUserFieldIfAvailable(List<VersionComponent> payloadList, string key)
        {
            VersionComponent property;
            if (!DeviceProperties.TryGetUserProperty(key, out property))
                return;
            payloadList.Add(property);
        }
    }
}
