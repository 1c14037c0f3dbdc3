// Stand-in for the Firebase SDK and its Invites service, which can't be had here: only what the
// project calls, and the host's part of a player opening an invitation. Its state is static.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther,
    }

    public static class FirebaseApp
    {
        /// <summary> What CheckDependencies reports; a test may set another. </summary>
        public static DependencyStatus Status { get; set; } = DependencyStatus.Available;

        public static DependencyStatus CheckDependencies() => Status;

        public static Task<DependencyStatus> FixDependenciesAsync()
        {
            Status = DependencyStatus.Available;
            return Task.FromResult(Status);
        }
    }
}

namespace Firebase.Invites
{
    public class Invite
    {
        public string TitleText { get; set; }
        public string MessageText { get; set; }
        public string CallToActionText { get; set; }
        public IDictionary<string, string> ReferralParameters { get; set; }
        public Uri DeepLinkUrl { get; set; }
    }

    public class SendInviteResult
    {
        public IEnumerable<string> InvitationIds { get; set; }
    }

    public class InviteReceivedEventArgs : EventArgs
    {
        public string InvitationId { get; set; }
        public Uri DeepLink { get; set; }
    }

    public class InviteErrorReceivedEventArgs : EventArgs
    {
    }

    public static class FirebaseInvites
    {
        public static event EventHandler<InviteReceivedEventArgs> InviteReceived;
        public static event EventHandler InviteNotReceived;
        public static event EventHandler<InviteErrorReceivedEventArgs> ErrorReceived;

        /// <summary> The host's record: each invite sent, by its invitation id. </summary>
        public static readonly ConcurrentDictionary<string, Invite> SentInvites = new ConcurrentDictionary<string, Invite>();

        /// <summary> The host's record: each id asked to convert, and whether it was converted. </summary>
        public static readonly ConcurrentDictionary<string, bool> Conversions = new ConcurrentDictionary<string, bool>();

        public static Task<SendInviteResult> SendInviteAsync(Invite invite)
        {
            var invitationId = Guid.NewGuid().ToString("N");
            SentInvites[invitationId] = invite;
            return Task.FromResult(new SendInviteResult { InvitationIds = new[] { invitationId } });
        }

        public static Task ConvertInvitationAsync(string invitationId)
        {
            var sent = SentInvites.ContainsKey(invitationId);
            Conversions[invitationId] = sent;
            return sent ? Task.CompletedTask : Task.FromException(new ArgumentException("No invitation was sent as " + invitationId));
        }

        /// <summary>
        /// The invited player opens the invitation: raises InviteReceived with its id and deep link.
        /// </summary>
        public static void OpenInvitation(string invitationId)
        {
            SentInvites.TryGetValue(invitationId, out var invite);
            var deepLink = invite?.DeepLinkUrl ?? new Uri("", UriKind.Relative);
            InviteReceived?.Invoke(null, new InviteReceivedEventArgs { InvitationId = invitationId, DeepLink = deepLink });
        }
    }
}
