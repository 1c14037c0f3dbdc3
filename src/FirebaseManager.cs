/*
 * Brings up Firebase Invites once the Firebase dependencies are available and sends invitations
 * built from InviteData. Start checks the dependencies and, if needed, asks Firebase to fix them
 * and rechecks in a task continuation. Only a successful check calls InitializeFirebase, which
 * subscribes the invite event handlers and sets isReady. SendInvite does nothing until isReady is
 * true, so invites attempted before initialization, or after a failed fix, are dropped silently.
 */
using System;
using System.Threading.Tasks;
using Firebase;
using Firebase.Invites;
using UnityEngine;

namespace MyDrama
{
public class FirebaseManager : SingletonMonoBehaviour<FirebaseManager>
{
    /// <summary> FIrebaseの有効化 </summary>
    public bool IsReady => isReady;
    /// <summary> 有効 </summary>
    private bool isReady = false;

    /// <summary>
    /// Holds the last dependency check result and stays UnavailableOther until Start runs the first
    /// check.
    /// </summary>
    private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    void InitializeFirebase()
    {
        FirebaseInvites.InviteReceived += OnInviteReceived;
        FirebaseInvites.InviteNotReceived += OnInviteNotReceived;
        FirebaseInvites.ErrorReceived += OnErrorReceived;

        isReady = true;
    }

    private void OnInviteReceived(object sender, InviteReceivedEventArgs e)
    {
        // A conversion is requested only for a non-empty invitation id.
        if (e.InvitationId != "")
        {
            FirebaseInvites.ConvertInvitationAsync(e.InvitationId).ContinueWith(HandleConversionResult);
        }

        if (e.DeepLink.ToString() != "")
        {
        }
    }

	private void HandleConversionResult(Task convertTask) {
        if (convertTask.IsCanceled || convertTask.IsFaulted) {
            return;
        }
        if (convertTask.IsCompleted) {
        }
  	}

    private void OnInviteNotReceived(object sender, EventArgs e)
    {
    }

    private void OnErrorReceived(object sender, InviteErrorReceivedEventArgs e)
    {
    }

    public void SendInvite(InviteData data)
    {
        if(!isReady)
            return;

        // ディープリンクはお互いにアプリがインストールされていなかったらストアに飛ばしてインストールしてから手動でディープリンクを開く必要がある。
        Invite invite = new Invite
        {
            TitleText = data.Title,
            MessageText = data.Text,
            CallToActionText = data.ActionText,
            ReferralParameters = data.Referrer,
        };
        // DeepLinkUrl is set only when a link is given. new Uri throws on a malformed string, and
        // that exception escapes SendInvite.
        if(!string.IsNullOrEmpty(data.DeepLink))
            invite.DeepLinkUrl = new Uri(data.DeepLink);
        FirebaseInvites.SendInviteAsync(invite).ContinueWith(HandleSentInvite);
    }

    private void HandleSentInvite(Task<SendInviteResult> sendTask)
    {
        if (sendTask.IsCanceled || sendTask.IsFaulted)
            return;

        if (sendTask.IsCompleted)
        {
            foreach (string invitationId in sendTask.Result.InvitationIds)
            {
            }
        }
    }

    private void Start()
    {
        // Readiness is cleared first, so a failed dependency fix leaves the manager unready.
        isReady = false;
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != DependencyStatus.Available)
        {
            FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
    }
}
}
