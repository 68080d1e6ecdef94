using System;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using ZENVAREL.Application.Services;
using Newtonsoft.Json;
using NLog;

// ReSharper disable once IdentifierTypo
namespace ZENVAREL.Update
{
   /// <summary>
   /// Contacts the update service to see if there is a new update.
   /// This class is only needed by the update manager. Not directly for public use.
   /// </summary>
	public class ApplicationUpdateEngine
	{
	    /// <summary>
	    /// Store the update URL because we'll need to use it throughout the check. Note
	    /// that the update URI should not change during the life of this object.
	    /// </summary>
	    private readonly Uri    m_uriUpdateService;
		
	    /// <summary>
	    /// Version of the installed application that is reported to the update service.
	    /// </summary>
	    private readonly Version m_CurrentVersion = null;
        

        /// <summary>
        /// Default update server used when no site is provided.
        /// </summary>
        private readonly Uri m_DefaultUpdateSource = new Uri("https://updates.example", UriKind.Absolute);

        private readonly WriteState m_Junk = WriteState.Array;

        /// <summary>
        /// Scope of the update. This can be provided to the updater;
        /// </summary>
        private string m_strScope;

        /// <summary>
        /// Id for the application. This will be used to tell the update server which
        /// application is asking for an update. It typically won't be null.
        /// </summary>
	    private readonly string m_strApplicationId = null;
        
        /// <summary>
        /// Information about the application installation, typically the location.
        /// </summary>
        private string m_strIdentity;

        /// <summary>
        /// Application license
        /// </summary>
	    private IUpdateLicenseInfo m_UpdateLicense;

        /// <summary>
        /// Lock for multithreading.
        /// </summary>
	    private readonly object m_oLock = new object();

        /// <summary>
        /// Create the updater
        /// </summary>
        /// <param name="strApplicationId">Product Id</param>
        /// <param name="CurrentApplicationVersion">Current application version</param>
        /// <param name="uriSite">Optionally, where the download is located</param>
        /// <param name="UpdateLicense">Optionally, the license used by the update manager</param>
		public ApplicationUpdateEngine(string strApplicationId, Version CurrentApplicationVersion, Uri uriSite = null, IUpdateLicenseInfo UpdateLicense = null)
		{      
            m_strApplicationId = strApplicationId;
            // An empty id is stored as given and only traced. The constructor never throws for it,
            // so the request is still sent with an empty tag.
            if (string.IsNullOrEmpty(strApplicationId))
            {
                // ReSharper disable once LocalizableElement
                Trace.TraceWarning("Application will not update because no id has been provided");
            }

            m_UpdateLicense = UpdateLicense;
			m_uriUpdateService = new Uri(uriSite ?? m_DefaultUpdateSource, "/api/Update/");
			m_CurrentVersion = CurrentApplicationVersion;
		}

	    public Uri UpdateService => m_uriUpdateService;

	    public string Scope
	    {
	        get
	        {
	            lock (m_oLock)
	            {
	                return m_strScope;
	            }
	        }
	        set
	        {
	            lock (m_oLock)
	            {
	                m_strScope = value;
	            }
	        }
	    }

        public IUpdateLicenseInfo UpdateLicense
        {
            get
            {
                lock (m_oLock)
                {
                    return m_UpdateLicense;
                }
            }
            set
            {
                lock (m_oLock)
                {
                    m_UpdateLicense = value;
                }
            }
        }

        /// <summary>
        /// Unique identifier of the installed software, or at least enough
        /// information for the server and the update engine to find and use
        /// the update.
        /// </summary>
	    public string Identity
	    {
	        get
	        {
	            lock (m_oLock)
	            {
	                return m_strIdentity;
	            }
	        }
	        set
	        {
	            lock (m_oLock)
	            {
	                m_strIdentity = value;
	            }
	        }
	    }
        
        /// <summary>
        /// Returns an update result object that may or may not have a new version.
        /// If there is a new version, it lists whether this installed package should
        /// be updated or is upgradeable depending on the license.
        /// </summary>
        public async Task<UpdateRequestResponseEx> CheckForUpdates()
		{
            UpdateRequestDataEx RequestData;

		    // Every field is copied under one lock, so a request never mixes values from before
		    // and after a concurrent property set.
		    lock (m_oLock)
		    {
		         RequestData = new UpdateRequestDataEx
		        {
		            ApplicationTag = m_strApplicationId,
		            InstalledVersion = m_CurrentVersion,
		            Installation = m_strIdentity,
		            License = m_UpdateLicense?.LicenseId,
                    ExpiryDate = m_UpdateLicense?.ExpiryDate,
                    Scope = m_strScope
                };
		    }

			Logger Logger = LogManager.GetCurrentClassLogger();

			try
			{
				using (HttpClient client = new HttpClient())
				{
					client.BaseAddress = m_uriUpdateService;
					client.DefaultRequestHeaders.Accept.Clear();
					client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/xml"));
			
					Logger.Info($"Requesting update for: {RequestData.ApplicationTag}. Current version: {RequestData.InstalledVersion}, License Id: {RequestData.License}, Updates expire: {RequestData.ExpiryDate}");

					// The relative name is resolved against BaseAddress, which depends on the
					// trailing slash set in the constructor.
					HttpResponseMessage ResponseMessage = await client.PostAsXmlAsync("IsUpdateAvailableEx", RequestData);
                    if (ResponseMessage.IsSuccessStatusCode)
					{
						UpdateRequestResponseEx Update = await ResponseMessage.Content.ReadAsAsync<UpdateRequestResponseEx>();
						Logger.Info($"{RequestData.ApplicationTag}: available version = {Update.AvailableVersion}, latest version = {Update.LatestVersion}");
						return Update;
					}
	            
					// A non-success status falls through to the null return, just like an
					// exception does.
					Logger.Error($"{RequestData.ApplicationTag}: update request failed ({ResponseMessage.StatusCode})");
				}
			}
			catch (Exception e)
			{
				// Network, timeout and deserialization failures all end up here. None of them
				// escape to the caller.
				Logger.Error(e, RequestData.ApplicationTag + ": update check failed");
			}

		    // Callers must treat null as "check failed". It is never a valid "no update" answer.
		    return null;
		}
		
	}
}
