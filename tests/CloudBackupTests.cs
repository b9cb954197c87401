/*
 * Tests of each CloudBackup call against the stand-in sibling API, serving datacenter east.
 */
using System;
using System.IO;
using Dorrevio.Net.Core.Security.LoginTicket;
using Dorrevio.Net.DataAccessException;
using Dorrevio.Net.Models;
using Dorrevio.Net.Models.Backups;
using Dorrevio.Net.SiblingAPIs;
using Xunit;

namespace Dorrevio.Net.Tests
{
    public class CloudBackupTests
    {
        /// <summary>
        /// Runs once for the class and starts the listener on port 5081 with token "secret" and the
        /// data folder beside the test binaries; its background thread serves every test.
        /// </summary>
        static CloudBackupTests()
        {
            SiblingApi.Program.Start("http://127.0.0.1:5081/", "secret", Path.Combine(AppContext.BaseDirectory, "data"));
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with the accepted token
        /// even after another test swaps it.
        /// </summary>
        public CloudBackupTests()
        {
            LoginTicketManager.SetActiveLoginTicket(new LoginTicketData { CloudFilesToken = "secret" });
        }

        [Fact]
        public void GetBackupRemote_FetchesTheSourceMachineTheReportNames()
        {
            Backup backup = CloudBackup.GetBackupRemote(1, "east");

            Assert.Equal(1, backup.Id);
            Assert.Equal("Completed", backup.Status);
            // The source machine's Id and Name match agent 3, which is read below, so the backup's
            // source machine is expected to be that agent's record.
            Assert.Equal(3, backup.SourceMachine.Id);
            Assert.Equal("file-server-east", backup.SourceMachine.Name);
        }

        [Fact]
        public void GetBackupReportRemote_KeepsASuppliedAgent()
        {
            MachineAgent agent = new MachineAgent { Id = 9, Name = "supplied" };

            BackupReport report = CloudBackup.GetBackupReportRemote(1, "east", agent);

            Assert.Equal("Completed", report.Status);
            // Same checks identity: the supplied object itself must become SourceMachine, not a
            // copy and not a freshly fetched agent.
            Assert.Same(agent, report.SourceMachine);
        }

        [Fact]
        public void GetBackupConfigurationRemote_ReadsTheConfiguration()
        {
            BackupConfigurationDetails configuration = CloudBackup.GetBackupConfigurationRemote(2, "east");

            Assert.Equal(2, configuration.Id);
            Assert.Equal("Nightly files", configuration.Name);
        }

        [Fact]
        public void GetMachineAgentRemote_ReadsTheAgent()
        {
            MachineAgent agent = CloudBackup.GetMachineAgentRemote(3, "east");

            Assert.Equal(3, agent.Id);
            Assert.Equal("file-server-east", agent.Name);
        }

        [Fact]
        public void ARefusedToken_ThrowsUnauthorizedWrappingTheRequestError()
        {
            // The listener answers 401 to any token but "secret".
            LoginTicketManager.SetActiveLoginTicket(new LoginTicketData { CloudFilesToken = "wrong" });

            DorrevioDirectObjectReferenceException ex = Assert.Throws<DorrevioDirectObjectReferenceException>(() => CloudBackup.GetMachineAgentRemote(3, "east"));

            // IsType needs the exact type, so the inner exception must be the plain
            // DorrevioException that ServiceRequest.MakeRequest throws and not a subclass; its
            // message carries the status code.
            Assert.IsType<DorrevioException>(ex.InnerException);
            Assert.Contains("401", ex.InnerException.Message);
        }
    }
}
