/*
 * Checks FirebaseManager through the static invite and app state. It covers Start readying the
 * manager, SendInvite mapping InviteData onto an Invite, and sends that must not happen. It also
 * covers recovery from unavailable dependencies and an opened invitation being converted.
 * SentInvites is static and grows across tests, so each test tags its invite with its own text and
 * finds it by that text instead of counting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Firebase;
using Firebase.Invites;
using UnityEngine;
using Xunit;

namespace MyDrama
{
    /// <summary>
    /// Every test that goes through the stand-ins' static state stays in this one collection.
    /// </summary>
    [Collection("Engine")]
    public class FirebaseManagerTests
    {
        #region Helper Functions

        /// <summary>
        /// Going through AddComponent runs Awake and then Start, as the engine would.
        /// </summary>
        private static FirebaseManager AddManager() => new GameObject("Managers").AddComponent<FirebaseManager>();

        /// <summary>
        /// SingleOrDefault returns null when no invite carries the text and throws if two do, so no
        /// two tests may send the same text.
        /// </summary>
        private static Invite SentWith(string text) => FirebaseInvites.SentInvites.Values.SingleOrDefault(invite => invite.MessageText == text);

        #endregion

        #region Tests

        [Fact]
        public void StartJoinsTheManagers()
        {
            var managers = new GameObject("Managers");
            var fileIO = managers.AddComponent<FileIOManager>();
            var firebase = managers.AddComponent<FirebaseManager>();

            // The FileIOManager woken here must be the static FileIOManagerBase.Instance, and the
            // Firebase manager must be ready as soon as it is added.
            Assert.Same(fileIO, FileIOManagerBase.Instance);
            Assert.True(firebase.IsReady);
        }

        [Fact]
        public void SendInviteHandsOnTheInviteData()
        {
            var referrer = new Dictionary<string, string> { ["from"] = "player1" };
            AddManager().SendInvite(new InviteData { Title = "Title", Text = "send", ActionText = "Play", Referrer = referrer, DeepLink = "https://example.org/invite" });

            var invite = SentWith("send");
            Assert.Equal(("Title", "Play"), (invite.TitleText, invite.CallToActionText));
            // Assert.Same requires the referrer dictionary to be handed on as the same object.
            Assert.Same(referrer, invite.ReferralParameters);
            Assert.Equal(new Uri("https://example.org/invite"), invite.DeepLinkUrl);
        }

        [Fact]
        public void SendInviteSkipsWhatItCannotSend()
        {
            // A manager made with new never gets Awake or Start, so nothing may be sent.
            new FirebaseManager().SendInvite(new InviteData { Text = "not started" });
            Assert.Null(SentWith("not started"));

            var manager = AddManager();
            manager.SendInvite(new InviteData { Text = "no link", DeepLink = "" });
            // An empty DeepLink string is expected to give a null DeepLinkUrl rather than an empty
            // Uri.
            Assert.Null(SentWith("no link").DeepLinkUrl);
            // A string that isn't a URI is expected to let UriFormatException escape from
            // SendInvite.
            Assert.Throws<UriFormatException>(() => manager.SendInvite(new InviteData { Text = "bad link", DeepLink = "not a uri" }));
        }

        [Fact]
        public void StartFixesUnavailableDependencies()
        {
            // Status is static and set before Start runs; FixDependenciesAsync puts it back to
            // Available.
            FirebaseApp.Status = DependencyStatus.UnavailableOther;
            var manager = AddManager();

            // Readiness may come only after the fix task completes, so the test polls every 10 ms
            // for up to 5 seconds instead of checking once.
            var deadline = DateTime.UtcNow.AddSeconds(5);
            while (!manager.IsReady && DateTime.UtcNow < deadline)
                Thread.Sleep(10);
            Assert.True(manager.IsReady);
        }

        [Fact]
        public void OpeningAnInvitationConvertsIt()
        {
            AddManager().SendInvite(new InviteData { Text = "open" });
            var invitationId = FirebaseInvites.SentInvites.Single(sent => sent.Value.MessageText == "open").Key;

            // OpenInvitation raises InviteReceived, and the manager is expected to convert that
            // id, which is recorded as true.
            FirebaseInvites.OpenInvitation(invitationId);
            FirebaseInvites.OpenInvitation("");

            Assert.True(FirebaseInvites.Conversions[invitationId]);
            // The empty id must not reach ConvertInvitationAsync at all, so Conversions has no
            // entry for it, not even a false one.
            Assert.False(FirebaseInvites.Conversions.ContainsKey(""));
        }

        #endregion
    }
}
