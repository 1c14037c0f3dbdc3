using System.Collections.Generic;

namespace MyDrama
{
    /// <summary>
    /// What FirebaseManager.SendInvite puts into an invite.
    /// </summary>
    public class InviteData
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string ActionText { get; set; }
        public IDictionary<string, string> Referrer { get; set; }
        public string DeepLink { get; set; }
    }
}
