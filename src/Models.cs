/*
 * The local models of a machine agent, a backup, its report and a backup configuration.
 */
namespace Dorrevio.Net.Models
{
    public class MachineAgent
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

namespace Dorrevio.Net.Models.Backups
{
    public class Backup
    {
        public int Id { get; set; }
        public string Status { get; set; }
        public MachineAgent SourceMachine { get; set; }
    }

    public class BackupReport
    {
        public int Id { get; set; }
        public string Status { get; set; }
        public MachineAgent SourceMachine { get; set; }
    }

    public class BackupConfigurationDetails
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
