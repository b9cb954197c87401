/*
 * Fetches a backup report, a backup configuration or a machine agent from a sibling datacenter's
 * web API and turns the response into a local model. Each fetch builds its URL from the target
 * datacenter's API root and version settings for the current application environment. It then
 * sends a GET with the active login ticket's cloud token in an X-Auth-Token header and aborts the
 * web request in a finally block. A DorrevioException from the call is logged and rethrown as an
 * unauthorized-access error that wraps the original. The two backup methods chain calls: the
 * report comes first, then the machine agent it names, unless the caller supplies one.
 */
using System;
using System.Collections.Specialized;
using Dorrevio.Net.DataAccessException;
using Dorrevio.Net.ExternalAPIs;
using Dorrevio.Net.Models;
using Dorrevio.Net.Models.Backups;
using Dorrevio.Net.Utility;
using Dorrevio.Net.Core.Security.LoginTicket;
using Dorrevio.Net.Settings;
using Dorrevio.Net.ViewModels;
using Dorrevio.Net.ViewModels.Agent;
using Dorrevio.Net.ViewModels.Backups;

namespace Dorrevio.Net.SiblingAPIs
{
    /// <summary>
    /// Holds no state; each call reads the settings and the active login ticket anew.
    /// </summary>
    public static class CloudBackup
    {
        #region Backup
        /// <summary>
        /// Converts the report view model to a Backup by implicit conversion, then attaches the
        /// source machine; passing sourceAgent saves the second remote call.
        /// </summary>
        public static Backup GetBackupRemote(int backupId, string sourceDatacenter, MachineAgent sourceAgent = null)
        {
            ShowBackupReportViewModel backupReportVM = GetBackupReportVMRemote(backupId, sourceDatacenter);

            Backup backup = backupReportVM;

            if (sourceAgent != null)
                backup.SourceMachine = sourceAgent;
            else
                backup.SourceMachine = GetMachineAgentRemote(backupReportVM.MachineAgentId, sourceDatacenter);

            return backup;
        }

        /// <summary>
        /// Same two-step path as GetBackupRemote but yields a BackupReport, and both remote calls
        /// run inside the ScopeLog using block.
        /// </summary>
        public static BackupReport GetBackupReportRemote(int backupId, string sourceDatacenter, MachineAgent sourceAgent = null)
        {
            using (new ScopeLog())
            {
                ShowBackupReportViewModel backupReportVM = GetBackupReportVMRemote(backupId, sourceDatacenter);

                BackupReport backupReport = backupReportVM;
                
                if (sourceAgent != null)
                    backupReport.SourceMachine = sourceAgent;
                else
                    backupReport.SourceMachine = GetMachineAgentRemote(backupReportVM.MachineAgentId, sourceDatacenter);
                
                return backupReport;
            }
        }

        /// <summary>
        /// Returns the unconverted view model, whose MachineAgentId the backup methods use to fetch
        /// the agent.
        /// </summary>
        public static ShowBackupReportViewModel GetBackupReportVMRemote(int backupId, string sourceDatacenter)
        {
            // Settings are loaded for the source datacenter, not the local one; for backupId 42
            // the URL becomes {root}/{version}/backup/report/42.
            WebConfigSettings sourceWebSettings = new WebConfigSettings(YamlConfManager.GetScalarValue("appSetting", "ApplicationEnv"), sourceDatacenter);
            Uri uri = new Uri(String.Format("{0}/{1}/backup/report/{2}", sourceWebSettings.AppSettings[WEBSITE_SETTING.WEBSITE_API_ROOT.ToString()], sourceWebSettings.AppSettings[WEBSITE_SETTING.WEBSITE_API_VERSION.ToString()], backupId));
            string authToken = LoginTicketManager.GetActiveLoginTicket().CloudFilesToken;

            // The cloud token is the only credential sent with the GET.
            ServiceRequest request = new ServiceRequest(uri, HttpVerbs.GET, new NameValueCollection() { { "X-Auth-Token", authToken } });
            request.CreateRequest(null);
            ShowBackupReportViewModel backupReportVM = null;

            try
            {
                // Every DorrevioException is reported as unauthorized, whatever its cause; other
                // exception types propagate unwrapped, and the finally block still runs.
                backupReportVM = request.MakeRequest<ShowBackupReportViewModel>(true);
            }
            catch (DorrevioException ex)
            {
                throw DorrevioException.LogException("SiblingAPI", "GET backup remote", ERROR_CODE.MACHINE_AGENT_REMOTE_DATA_ACCESS_UNAUTHORIZED, ERROR_SEVERITY.ERROR, new DorrevioDirectObjectReferenceException("Not authorized to access backup in its originating datacenter.", ex));
            }
            finally
            {
                // Runs after success and after the rethrow alike, so the web request is aborted on
                // every exit path.
                request.WebRequest.Abort();
                request = null;
            }

            // Holds null only if MakeRequest returned null, because a failed request throws
            // instead.
            return backupReportVM;
        }
        #endregion

        #region Backup Configuration
        /// <summary>
        /// Uses the same request pattern against backup-configuration/{id} in the source
        /// datacenter.
        /// </summary>
        public static BackupConfigurationDetails GetBackupConfigurationRemote(int backupConfigurationId, string sourceDatacenter)
        {
            WebConfigSettings sourceWebSettings = new WebConfigSettings(YamlConfManager.GetScalarValue("appSetting", "ApplicationEnv"), sourceDatacenter);
            Uri uri = new Uri(String.Format("{0}/{1}/backup-configuration/{2}", sourceWebSettings.AppSettings[WEBSITE_SETTING.WEBSITE_API_ROOT.ToString()], sourceWebSettings.AppSettings[WEBSITE_SETTING.WEBSITE_API_VERSION.ToString()], backupConfigurationId));
            string authToken = LoginTicketManager.GetActiveLoginTicket().CloudFilesToken;

            ServiceRequest request = new ServiceRequest(uri, HttpVerbs.GET, new NameValueCollection() { { "X-Auth-Token", authToken } });
            request.CreateRequest(null);
            BackupConfigurationDetails backupConfiguration = null;

            try
            {
                BackupConfigurationViewModel backupConfigurationVM = request.MakeRequest<BackupConfigurationViewModel>(true);
                // The explicit conversion sits inside the try, so only a DorrevioException it
                // throws would be wrapped as unauthorized.
                backupConfiguration = (BackupConfigurationDetails)backupConfigurationVM;
            }
            catch (DorrevioException ex)
            {
                throw DorrevioException.LogException("SiblingAPI", "GET backup configuration remote", ERROR_CODE.MACHINE_AGENT_REMOTE_DATA_ACCESS_UNAUTHORIZED, ERROR_SEVERITY.ERROR, new DorrevioDirectObjectReferenceException("Not authorized to access backup configuration in its originating datacenter.", ex));
            }
            finally
            {
                request.WebRequest.Abort();
                request = null;
            }

            return backupConfiguration;
        }
        #endregion

        #region Machine Agent
        /// <summary>
        /// Fetches agent/{id} from the named datacenter; both backup methods call it when no agent
        /// is passed in.
        /// </summary>
        public static MachineAgent GetMachineAgentRemote(int machineAgentID, string sourceDatacenter)
        {
            using (new ScopeLog())
            {
                WebConfigSettings sourceWebSettings = new WebConfigSettings(YamlConfManager.GetScalarValue("appSetting", "ApplicationEnv"), sourceDatacenter);
                Uri uri = new Uri(String.Format("{0}/{1}/agent/{2}", sourceWebSettings.AppSettings[WEBSITE_SETTING.WEBSITE_API_ROOT.ToString()], sourceWebSettings.AppSettings[WEBSITE_SETTING.WEBSITE_API_VERSION.ToString()], machineAgentID));
                string authToken = LoginTicketManager.GetActiveLoginTicket().CloudFilesToken;

                ServiceRequest request = new ServiceRequest(uri, HttpVerbs.GET, new NameValueCollection() { { "X-Auth-Token", authToken } });
                request.CreateRequest(null);
                MachineAgent sourceAgent = null;

                try
                {
                    MachineAgentDetailViewModel sourceAgentVM = request.MakeRequest<MachineAgentDetailViewModel>(true);
                    // The explicit conversion to MachineAgent happens before the finally block
                    // aborts the request.
                    sourceAgent = (MachineAgent)sourceAgentVM;
                }
                catch (DorrevioException ex)
                {
                    throw DorrevioException.LogException("SiblingAPI", "GET machine agent remote", ERROR_CODE.MACHINE_AGENT_REMOTE_DATA_ACCESS_UNAUTHORIZED, ERROR_SEVERITY.ERROR, new DorrevioDirectObjectReferenceException("Not authorized to access machine agent in its originating datacenter.", ex));
                }
                finally
                {
                    request.WebRequest.Abort();
                    request = null;
                }

                return sourceAgent;
            }
        }
        #endregion
    }
}
