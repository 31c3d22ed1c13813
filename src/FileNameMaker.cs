/*
 * Picks a path to write to, starting from one path whose folder, base name and extension the
 * constructor splits apart. If that file already exists, Append mode keeps it as long as it opens
 * for appending; otherwise, or when opening fails with an IOException, a numbered name such as
 * "log_001.csv" is searched for. The counter lives in the instance, so later searches continue
 * from the last number tried. PreparePath creates the folder part when it is missing.
 */
using System;
using System.IO;

namespace PW_Communicator
{
    class FileNameMaker
    {
        private System.IO.FileMode m_OpenMode;
        private string m_Path;
        private string m_InitialNameWithoutExt;
        private string m_Ext;
        /// <summary>
        /// Never reset, so after "_001" is handed out the next search starts probing at "_002".
        /// </summary>
        private int m_Counter = 1;

        public FileNameMaker(String initial_path_name, System.IO.FileMode open_mode)
        {
            m_OpenMode = open_mode;
            m_Path = System.IO.Path.GetDirectoryName(initial_path_name);
            m_InitialNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(initial_path_name);
            m_Ext = System.IO.Path.GetExtension(initial_path_name);
        }

        public string GetUsableFileName()
        {
            string pathname = CombinePathNameExt(m_Path, m_InitialNameWithoutExt, m_Ext);
            try
            {
                if (File.Exists(pathname))
                {
                    if (m_OpenMode == System.IO.FileMode.Append)
                    {
                        // Opening and closing at once only proves the file can be appended to; an
                        // IOException here goes to the catch below, which picks a numbered name
                        // instead.
                        using (FileStream fs = File.Open(pathname, FileMode.Append))
                        {
                            // nop
                        }
                    }
                    else
                    {
                        pathname = GetFleshName();
                    }
                }
            }
            catch (IOException e)
            {
                System.Console.WriteLine("FileNameMaker.GetUsableFileName(): err: {0}", e);
                pathname = GetFleshName();
            }
            catch (Exception e)
            {
                // Any other error returns the initial path unchanged.
                System.Console.WriteLine("FileNameMaker.GetUsableFileName(): err: {0}", e);
            }

            return pathname;
        }

        public string GetFleshName()
        {
            string pathname = CombinePathNameExt(m_Path, m_InitialNameWithoutExt, m_Ext);
            try
            {
                while (File.Exists(pathname))
                {
                    // "D3" pads to three digits: counter 7 gives "_007", and 1000 gives "_1000".
                    pathname = CombinePathNameExt(m_Path, m_InitialNameWithoutExt + "_" + m_Counter.ToString("D3"), m_Ext);
                    ++m_Counter;
                }
            }
            catch (Exception e)
            {
                // On an error the last path probed is returned.
                System.Console.WriteLine("FileNameMaker.GetAvailableName(): err: {0}", e);
            }
            return pathname;
        }

        public string CombinePathNameExt(string path, string name, string ext)
        {
            string pathname = System.IO.Path.Combine(path, name);
            // GetExtension keeps the leading dot, so the extension is appended as it is; with no
            // extension the bare name is used.
            if (0 < ext.Length)
            {
                pathname += ext;
            }

            return pathname;
        }

        public bool PreparePath()
        {
            bool retVal = true;
            try
            {
                // An empty folder part is the current folder, which is there.
                if (m_Path != string.Empty && !Directory.Exists(m_Path))
                {
                    // CreateDirectory also creates any missing parent folders.
                    retVal = Directory.CreateDirectory(m_Path).Exists;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("FileNameMaker.PreparePath(): err: {0}", e);
                retVal = false;
            }
            return retVal;
        }
    }
}
