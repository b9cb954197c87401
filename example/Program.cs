/*
 * Example: fetches a backup, its report, a backup configuration and a machine agent through CloudBackup.
 * Args: cloud token, datacenter, backup id, backup configuration id, machine agent id.
 */
using System;
using System.Diagnostics;
using Dorrevio.Net.Core.Security.LoginTicket;
using Dorrevio.Net.DataAccessException;
using Dorrevio.Net.Models;
using Dorrevio.Net.Models.Backups;
using Dorrevio.Net.SiblingAPIs;

namespace Dorrevio.Net.Example
{
    public static class Program
    {
        /// <summary>
        /// Args are read by position, so fewer than five throws IndexOutOfRangeException and a
        /// non-numeric id throws FormatException; neither is caught below, because the catch takes
        /// only DorrevioException.
        /// </summary>
        public static void Main(string[] args)
        {
            // Sends Trace output, such as the lines DorrevioException.LogException writes, to the
            // console.
            Trace.Listeners.Add(new ConsoleTraceListener());
            // The ticket is shared by the whole process and is set before any CloudBackup call;
            // the tests show that a token the API refuses ends in an exception.
            LoginTicketManager.SetActiveLoginTicket(new LoginTicketData { CloudFilesToken = args[0] });
            string datacenter = args[1];
            try
            {
                Backup backup = CloudBackup.GetBackupRemote(int.Parse(args[2]), datacenter);
                Console.WriteLine(String.Format("Backup {0}: {1}, source machine {2}", backup.Id, backup.Status, backup.SourceMachine.Name));
                // Passes the backup's source machine along; the tests show that a supplied agent
                // becomes the report's SourceMachine as the same instance.
                BackupReport report = CloudBackup.GetBackupReportRemote(backup.Id, datacenter, backup.SourceMachine);
                Console.WriteLine(String.Format("Backup report {0}: {1}, source machine {2}", report.Id, report.Status, report.SourceMachine.Name));
                BackupConfigurationDetails configuration = CloudBackup.GetBackupConfigurationRemote(int.Parse(args[3]), datacenter);
                Console.WriteLine(String.Format("Backup configuration {0}: {1}", configuration.Id, configuration.Name));
                MachineAgent agent = CloudBackup.GetMachineAgentRemote(int.Parse(args[4]), datacenter);
                Console.WriteLine(String.Format("Machine agent {0}: {1}", agent.Id, agent.Name));
            }
            catch (DorrevioException ex)
            {
                // Prints the outer message and then the inner one, such as the request error that
                // carries the HTTP status.
                Console.WriteLine(String.Format("{0} {1}", ex.Message, ex.InnerException.Message));
                Environment.ExitCode = 1;
            }
        }
    }
}
