/*
 * The signed-in user's login ticket, set by the web application.
 */
namespace Dorrevio.Net.Core.Security.LoginTicket
{
    public class LoginTicketData
    {
        public string CloudFilesToken { get; set; }
    }

    public static class LoginTicketManager
    {
        /// <summary>
        /// One ticket is shared by the whole process; each Set replaces it, and Get returns null
        /// until the first Set.
        /// </summary>
        private static LoginTicketData activeLoginTicket;

        public static LoginTicketData GetActiveLoginTicket()
        {
            return activeLoginTicket;
        }

        /// <summary>
        /// Stores the object it is given and makes no copy, so later changes to that object are
        /// seen by GetActiveLoginTicket.
        /// </summary>
        public static void SetActiveLoginTicket(LoginTicketData loginTicket)
        {
            activeLoginTicket = loginTicket;
        }
    }
}
