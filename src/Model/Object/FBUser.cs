/*
 * A Facebook friend offered an empty seat at the table (FBInviteIngame, TLMNFBInviteIngame), made from
 * the Graph API's friend list: the id is where the invitation goes, and the full name is what the
 * seat shows and what the invite lists hold.
 */
using System.Linq;

namespace Model.Object
{
    public class FBUser
    {
        /// <summary>
        /// The friend's id, first and last name and picture URL, as the friend list gives them. A
        /// missing name part is left out of FullName; the picture is not kept, as nothing shows it.
        /// </summary>
        public FBUser(string id, string firstName, string lastName, string picture)
        {
            UserId = id;
            FullName = string.Join(" ", new[] { firstName, lastName }.Where(part => !string.IsNullOrEmpty(part)));
        }

        public string UserId { get; private set; }

        public string FullName { get; private set; }
    }
}
