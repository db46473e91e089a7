/*
 * Collects recipients and attachment paths in two lists, then sends them in one call to the mail
 * program. The send step copies each list into an unmanaged array of MAPI descriptors, points the
 * message at those arrays and calls MAPISendMail. The arrays are freed in a finally block whatever
 * the call returns. The lists are never cleared, so a second send repeats every recipient and
 * attachment added before it. Adding must therefore happen before the send, and once per mail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace TechnicianDashboardDiagnosticTool.Common
{
    /// <summary>
    /// Hands a mail to the user's mail program through Simple MAPI (MAPISendMail in mapi32.dll), with the
    /// program's send dialog shown so the user can review and send it.
    /// </summary>
    public class MAPI
    {
        /// <summary>
        /// OR-ed together these give 0x9: logon may show its own UI, and the send dialog opens
        /// instead of a silent send.
        /// </summary>
        private const int MapiLogonUi = 0x00000001;
        private const int MapiDialog = 0x00000008;
        private const int MapiTo = 1;

        /// <summary>
        /// Filled only by the Add methods and read when the message is built; entries are not
        /// checked or de-duplicated.
        /// </summary>
        private readonly List<string> _attachments = new List<string>();
        private readonly List<string> _recipientsTo = new List<string>();

        public void AddAttachment(string path)
        {
            _attachments.Add(path);
        }

        public void AddRecipientTo(string email)
        {
            _recipientsTo.Add(email);
        }

        /// <summary>Opens the mail program's send window with the mail filled in; returns the MAPI result code (0 on success).</summary>
        public int SendMailPopup(string subject, string body)
        {
            return SendMail(subject, body, MapiLogonUi | MapiDialog);
        }

        private int SendMail(string subject, string body, int how)
        {
            // The unused text fields stay null and the counts stay 0, so an empty mail with no
            // recipients or files can still be passed.
            var message = new MapiMessage { subject = subject, noteText = body };
            var recipients = new List<IntPtr>();
            var files = new List<IntPtr>();
            try
            {
                // The "SMTP:" prefix gives MAPI the address type, so the address is used as given
                // rather than resolved by name.
                message.recips = Allocate(_recipientsTo, email => new MapiRecipDesc { recipClass = MapiTo, name = email, address = "SMTP:" + email }, recipients);
                message.recipCount = _recipientsTo.Count;
                message.files = Allocate(_attachments, path => new MapiFileDesc { position = -1, path = path, name = Path.GetFileName(path) }, files);
                message.fileCount = _attachments.Count;
                // Both handles are zero, so MAPI opens or reuses its own session and the dialog
                // has no owner window.
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, how, 0);
            }
            finally
            {
                // The counts come from the lists that Allocate filled, so only descriptors that
                // were actually written are destroyed.
                Release<MapiRecipDesc>(message.recips, recipients.Count);
                Release<MapiFileDesc>(message.files, files.Count);
            }
        }

        private static IntPtr Allocate<TItem, TDesc>(IList<TItem> items, Func<TItem, TDesc> describe, List<IntPtr> allocated)
        {
            // With no items the message field stays IntPtr.Zero, which Release then skips.
            if (items.Count == 0) return IntPtr.Zero;
            var size = Marshal.SizeOf(typeof(TDesc));
            // One block holds all descriptors back to back. If a descriptor is 40 bytes, three
            // recipients take 120 bytes and the third starts at offset 80.
            var block = Marshal.AllocHGlobal(size * items.Count);
            for (var i = 0; i < items.Count; i++)
            {
                var item = new IntPtr(block.ToInt64() + i * size);
                // The block is new memory from AllocHGlobal, so there is no earlier content to
                // free (false).
                Marshal.StructureToPtr(describe(items[i]), item, false);
                allocated.Add(item);
            }
            return block;
        }

        private static void Release<TDesc>(IntPtr block, int count)
        {
            if (block == IntPtr.Zero) return;
            var size = Marshal.SizeOf(typeof(TDesc));
            for (var i = 0; i < count; i++)
            {
                // This frees the ANSI strings that StructureToPtr allocated for the string fields;
                // freeing only the block would leave them behind.
                Marshal.DestroyStructure(new IntPtr(block.ToInt64() + i * size), typeof(TDesc));
            }
            Marshal.FreeHGlobal(block);
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// MapiMessage is a class, so the call receives a pointer to a marshaled copy; the
        /// descriptors are structs written straight into the arrays.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
