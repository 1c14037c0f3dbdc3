/*
 * Runs the save and invite features once from the command line. It saves the first argument as a
 * SavedText, reads it into a fresh item and prints it with the file's MD5. It then sends the
 * argument as an invite and plays the invited player opening it.
 */
using System;
using System.Linq;
using Firebase.Invites;
using UnityEngine;

namespace MyDrama
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments it prints usage and exits with 1; the text is required and the
            // deep link is optional.
            if (args.Length == 0)
            {
                Console.WriteLine("Takes the text to save and invite with, and an optional deep link:");
                Console.WriteLine("  dotnet run --project example -- \"some text\" \"https://example.org/invite?from=me\"");
                return 1;
            }

            // The engine's part: adding the components wakes and starts them.
            var managers = new GameObject("Managers");
            var fileIO = managers.AddComponent<FileIOManager>();
            managers.AddComponent<FirebaseManager>();

            var path = FileUtil.CombinePath(FileIOManager.PersistentDataPath, "example.bin");
            var written = fileIO.WriteBinary(new SavedText { Path = path, Text = args[0] });
            // Only Path is set here, so the printed text comes from the file and not from the
            // written object.
            var saved = new SavedText { Path = path };
            var read = fileIO.ReadBinary(saved);
            Console.WriteLine($"Wrote {path}: {written}, read it back: {read}, text: {saved.Text}");
            Console.WriteLine($"MD5: {FileIOManager.CalculateMD5(path)}");

            FirebaseManager.Instance.SendInvite(new InviteData
            {
                Title = "MyDrama",
                Text = args[0],
                ActionText = "Play",
                DeepLink = args.Length > 1 ? args[1] : null,
            });
            // The invited player opens the invitation the host sent.
            var invitationId = FirebaseInvites.SentInvites.Keys.Single();
            // Keys.Single() above throws unless exactly one invite was sent in this process;
            // opening raises InviteReceived for that id.
            FirebaseInvites.OpenInvitation(invitationId);
            // TryGetValue leaves converted false when no conversion was recorded for the id.
            FirebaseInvites.Conversions.TryGetValue(invitationId, out var converted);
            Console.WriteLine($"Invitation {invitationId}, deep link \"{FirebaseInvites.SentInvites[invitationId].DeepLinkUrl}\", converted: {converted}");
            return 0;
        }
    }
}
