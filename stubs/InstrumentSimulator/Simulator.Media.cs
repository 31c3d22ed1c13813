namespace InstrumentSimulator
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Storage media: a folder of this machine (<see cref="MediaFolder"/>) holds one subfolder per
    /// medium the model has ("USB", "CF"); a medium whose subfolder is missing is not inserted.
    /// Paths name the medium first and the folders after it, joined by '/' (or '\'); a path whose
    /// first part is not a medium of the model is on "USB", and "" is the top folder of "USB".
    /// No path leads outside the medium's folder.
    /// </summary>
    public partial class Simulator
    {
        /// <summary>Medium a path without a medium name is on.</summary>
        public const string DefaultMedium = "USB";

        /// <summary>
        /// Media of the models that have storage media, by model family.
        /// </summary>
        private static readonly Dictionary<string, string[]> s_Media = new Dictionary<string, string[]>
        {
            { "PW6001", new[] { "USB", "CF" } },
            { "PW3390", new[] { "USB", "CF" } },
            { "3390", new[] { "USB", "CF" } },
        };

        /// <summary>
        /// Names of the media the model has; empty when it has none.
        /// </summary>
        public string[] MediaNames
        {
            get
            {
                string[] names;
                return s_Media.TryGetValue(Model.Family, out names) ? names : new string[0];
            }
        }

        [Command(":FILE:MEDIa?")]
        private string CmdFileMedia(Session session, string args)
        {
            return (MediumFolder(args.Trim()) != null) ? "1" : "0";
        }

        [Command(":FILE:FOLDer?")]
        private string CmdFileFolder(Session session, string args)
        {
            string[] names = Directory.GetDirectories(ExistingFolder(args))
                .Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
            return string.Join(",", names);
        }

        [Command(":FILE:FILE?")]
        private string CmdFileFile(Session session, string args)
        {
            List<string> items = new List<string>();
            foreach (FileInfo file in new DirectoryInfo(ExistingFolder(args)).GetFiles().OrderBy(f => f.Name, StringComparer.Ordinal))
            {
                items.Add(file.Name);
                items.Add(file.Length.ToString(CultureInfo.InvariantCulture));
            }
            return string.Join(",", items);
        }

        [Command(":FILE:SIZE?")]
        private string CmdFileSize(Session session, string args)
        {
            return new FileInfo(ExistingFile(args)).Length.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// ":FILE:PICK? name,offset,length,folder": writes the bytes of the file from offset (at
        /// most length, fewer at its end) and then "\r\n".
        /// </summary>
        [Command(":FILE:PICK?")]
        private string CmdFilePick(Session session, string args)
        {
            string[] a = args.Split(new[] { ',' }, 4);
            if (a.Length < 3)
            {
                throw new ArgumentException("PICK needs name,offset,length[,folder]");
            }
            string folder = (a.Length > 3) ? a[3].Trim() : string.Empty;
            string path = ExistingFile(folder + "/" + a[0].Trim());
            long offset = long.Parse(a[1].Trim(), CultureInfo.InvariantCulture);
            int length = int.Parse(a[2].Trim(), CultureInfo.InvariantCulture);
            if (offset < 0 || length < 0)
            {
                throw new ArgumentException("negative offset or length");
            }
            byte[] data;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                int count = (int)Math.Max(0, Math.Min(length, fs.Length - offset));
                data = new byte[count + 2];
                fs.Seek(Math.Min(offset, fs.Length), SeekOrigin.Begin);
                int read = 0;
                while (read < count)
                {
                    int n = fs.Read(data, read, count - read);
                    if (n <= 0)
                    {
                        break;
                    }
                    read += n;
                }
                data[read] = (byte)'\r';
                data[read + 1] = (byte)'\n';
                Array.Resize(ref data, read + 2);
            }
            if (session != null)
            {
                session.Write(data);
            }
            return null;
        }

        /// <summary>
        /// ":FILE:DELete? path": deletes a file or an empty folder ("1"); the top folder of a
        /// medium, a folder with something in it or a path that is not there are not deleted ("0",
        /// execution error).
        /// </summary>
        [Command(":FILE:DELete?")]
        private string CmdFileDelete(Session session, string args)
        {
            string medium;
            List<string> parts;
            string path = ResolveMediaPath(args, out medium, out parts);
            if (path != null && parts.Count > 0)
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                    return "1";
                }
                if (Directory.Exists(path) && !Directory.EnumerateFileSystemEntries(path).Any())
                {
                    Directory.Delete(path);
                    return "1";
                }
            }
            m_Esr |= ESR_EXECUTION_ERROR;
            return "0";
        }

        /// <summary>
        /// The folder of an inserted medium of the model; null when the model has no such medium
        /// or it is not inserted.
        /// </summary>
        private string MediumFolder(string medium)
        {
            if (string.IsNullOrEmpty(MediaFolder) || !MediaNames.Contains(medium))
            {
                return null;
            }
            string folder = Path.Combine(MediaFolder, medium);
            return Directory.Exists(folder) ? folder : null;
        }

        /// <summary>
        /// The local path of a media path, or null when its medium is not inserted or the path
        /// would leave the medium's folder.
        /// </summary>
        /// <param name="args">Media path as sent.</param>
        /// <param name="medium">The medium it is on.</param>
        /// <param name="parts">Its folder and file names after the medium.</param>
        private string ResolveMediaPath(string args, out string medium, out List<string> parts)
        {
            parts = args.Trim().Trim('"').Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
            medium = DefaultMedium;
            if (parts.Count > 0 && MediaNames.Contains(parts[0]))
            {
                medium = parts[0];
                parts.RemoveAt(0);
            }
            string root = MediumFolder(medium);
            if (root == null || parts.Any(p => p == "." || p == ".." || Path.IsPathRooted(p) || p.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
            {
                return null;
            }
            string full = Path.GetFullPath(Path.Combine(new[] { root }.Concat(parts).ToArray()));
            string rootFull = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return (full + Path.DirectorySeparatorChar).StartsWith(rootFull, StringComparison.Ordinal) ? full : null;
        }

        private string ExistingFolder(string args)
        {
            string medium;
            List<string> parts;
            string path = ResolveMediaPath(args, out medium, out parts);
            if (path == null || !Directory.Exists(path))
            {
                throw new DirectoryNotFoundException("no folder " + args);
            }
            return path;
        }

        private string ExistingFile(string args)
        {
            string medium;
            List<string> parts;
            string path = ResolveMediaPath(args, out medium, out parts);
            if (path == null || parts.Count == 0 || !File.Exists(path))
            {
                throw new FileNotFoundException("no file " + args);
            }
            return path;
        }
    }
}
