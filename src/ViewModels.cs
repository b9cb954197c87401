/*
 * The sibling API's view models, as its JSON gives them, with their conversions to local models.
 */
using Dorrevio.Net.Models;
using Dorrevio.Net.Models.Backups;

namespace Dorrevio.Net.ViewModels.Backups
{
    /// <summary>
    /// One JSON shape converts implicitly to both Backup and BackupReport, and only Id and Status
    /// are copied.
    /// </summary>
    public class ShowBackupReportViewModel
    {
        public int Id { get; set; }
        public int MachineAgentId { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// SourceMachine stays null and MachineAgentId is dropped, so a caller that needs the
        /// source machine must fill it in afterwards.
        /// </summary>
        public static implicit operator Backup(ShowBackupReportViewModel viewModel)
        {
            return new Backup { Id = viewModel.Id, Status = viewModel.Status };
        }

        public static implicit operator BackupReport(ShowBackupReportViewModel viewModel)
        {
            return new BackupReport { Id = viewModel.Id, Status = viewModel.Status };
        }
    }

    public class BackupConfigurationViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The operator is explicit, so a cast is required; Id and Name are copied one to one.
        /// </summary>
        public static explicit operator BackupConfigurationDetails(BackupConfigurationViewModel viewModel)
        {
            return new BackupConfigurationDetails { Id = viewModel.Id, Name = viewModel.Name };
        }
    }
}

namespace Dorrevio.Net.ViewModels.Agent
{
    public class MachineAgentDetailViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// The agent gets the same one-to-one copy; a null view model throws NullReferenceException
        /// on the first property read.
        /// </summary>
        public static explicit operator MachineAgent(MachineAgentDetailViewModel viewModel)
        {
            return new MachineAgent { Id = viewModel.Id, Name = viewModel.Name };
        }
    }
}
