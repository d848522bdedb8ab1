/*
 * Fetches a version manifest from the server, works out which files differ from the local
 * manifest, downloads them one at a time and copies them into the program folder before launching
 * the program tied to the update kind. The constructor reads that kind from the first argument,
 * and it picks the manifest's file list, whether the window shows and which program is launched at
 * the end. Main_Load starts WorkerSub on a separate thread. WorkerSub fills downloadQueue and
 * calls DownFiles, and each finished download re-enters DownFiles until the queue is empty, then
 * CopyToLocal and RunNewApp run. The worker thread and the download callbacks change controls only
 * through BeginInvoke.
 */
using AutoUpdate.Properties;
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace AutoUpdate
{
    public partial class Main : Form
    {
        private List<UpdateModel> datalist = new List<UpdateModel>();

        private string bakdir = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(0);
        private string updateUrl = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(24);
        /// <summary>
        /// Local manifest path; the server manifest is fetched from updateUrl plus the same suffix,
        /// so both sides use one file name.
        /// </summary>
        private string curVersion = AppDomain.CurrentDomain.BaseDirectory + IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(0);

        private string[] _args;
        /// <summary>
        /// Set once in the constructor and read by isHide, WorkerSub and RunNewApp; mainup is the
        /// fallback when the argument is missing or unparsable.
        /// </summary>
        private AutoUpdateType mtype = AutoUpdateType.mainup;
        /// <summary>
        /// URLs waiting to be downloaded. Only one download runs at a time because each completion
        /// dequeues the next.
        /// </summary>
        private Queue<string> downloadQueue = new Queue<string>();
        /// <summary>
        /// Number of files queued in this run; it is the total progress bar's Maximum and the
        /// denominator of the status count.
        /// </summary>
        private int total;

        public Main(string[] args)
        {
            _args = args;
            // Must run before isHide, which reads mtype to decide whether the window is shown.
            mtype = GetArgsType();
            if (isHide())
            {
                // A zero opacity and no taskbar entry keep the form invisible even after
                // Application shows it; only mainup runs visibly.
                this.Opacity = 0;
                this.ShowInTaskbar = false;
                this.Hide();
            }
            InitializeComponent();
        }

        private void Main_Load(object sender, EventArgs e)
        {
            lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(124);
            // The update work blocks on network calls, sleeps and downloads, so it runs off the UI
            // thread to keep the form responsive.
            System.Threading.Thread thread = new System.Threading.Thread(WorkerSub);
            thread.Start();
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult dialogResult = MessageBox.Show(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(150), IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(176), MessageBoxButtons.YesNo);
            if (dialogResult == DialogResult.Yes)
            {
                // Ends the whole process at once, including the worker thread, which is a
                // foreground thread and would otherwise keep the process alive after the form
                // closes.
                Environment.Exit(1);
            }
            else
            {
                // Answering No keeps the form open and lets the update continue.
                e.Cancel = true;
            }
        }

        private bool isHide()
        {
            bool hide = true;
            if (mtype == AutoUpdateType.mainup)
            {
                hide = false;
            }
            return hide;
        }

        /// <summary>
        /// Reads only the first argument, strips the string from FeHm0bPHPu(184) and parses the
        /// rest as an enum name. Parsing is case-sensitive and also accepts a numeric string; any
        /// failure is swallowed and mainup is kept.
        /// </summary>
        private AutoUpdateType GetArgsType()
        {
            AutoUpdateType type = AutoUpdateType.mainup;
            if (_args != null && _args.Length > 0)
            {
                try
                {
                    var updtype = _args[0].Replace(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(184), "");
                    type = (AutoUpdateType)Enum.Parse(typeof(AutoUpdateType), updtype);
                }
                catch (Exception)
                {

                }
            }
            return type;
        }

        private void WorkerSub()
        {
            CommXmlSerialize serialize = new CommXmlSerialize();
            Autoupdater update = null;//最新
            Autoupdater current = null;//当前
            // Points at the server copy of the manifest whose local copy is curVersion.
            HttpClient client = new HttpClient(updateUrl + IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(0));
            lbl_status.BeginInvoke(new ThreadStart(() => { lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(684); }));
            // Up to three attempts. A null result waits 5 seconds and an exception waits 10
            // seconds before retrying. If all three fail, update stays null and the program is
            // launched without updating.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    var stream = client.GetStream();
                    update = serialize.XmlDeserializeObject<Autoupdater>(stream);
                    if (update == null)
                    {
                        lbl_status.BeginInvoke(new ThreadStart(() => { lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(35584) + (i + 1) + IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(35626); }));
                        System.Threading.Thread.Sleep(5000);
                    }
                    else
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    lbl_status.BeginInvoke(new ThreadStart(() => { lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(710); }));
                    Logs.Error(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(190), ex);
                    System.Threading.Thread.Sleep(10000);
                }
            }

            if (update != null)
            {
                ArrayList ucodepath = new ArrayList();
                // Read before the File.Exists check below. If it returns null, fmaincur stays an
                // empty list, so every server file counts as new in the comparison loop.
                current = serialize.XmlDeserializeObject<Autoupdater>(curVersion);
                List<file> fmain = new List<file>();
                List<file> fmaincur = new List<file>();
                // Only one list of the manifest is compared: service for serviceup, main for
                // startup and mainup.
                if (mtype == AutoUpdateType.serviceup)
                {
                    fmain = update.service;
                    if (current != null) { fmaincur = current.service; }
                }
                else
                {
                    fmain = update.main;
                    if (current != null) { fmaincur = current.main; }
                }

                // Without a local manifest, every file in the server list is queued, with no MD5
                // checks.
                if (!File.Exists(curVersion))
                {
                    foreach (var f in fmain)
                    {
                        UpdateModel m = new UpdateModel();
                        m.FileName = f.value;
                        m.Version = f.Version;
                        datalist.Add(m);
                        ucodepath.Add(updateUrl + f.value);
                    }
                }
                else
                {
                    // For each server file, look for the same name in the local list, ignoring
                    // case. A match is queued only if the file is missing on disk or its MD5
                    // differs. Example: the server lists a.dll and b.dll, and local lists a.dll
                    // with a matching hash, so only b.dll is queued.
                    foreach (var f in fmain)
                    {
                        bool isadd = true;
                        foreach (var cf in fmaincur)
                        {
                            // Built from the local entry's name, so the hash is taken of the file
                            // on disk, not of the listing.
                            string currPath = Application.StartupPath + IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(204) + cf.value;
                            //同名文件，检查是否被修改
                            if (f.value.ToLower() == cf.value.ToLower())
                            {
                                // A name match means the file is not new, even when its hash
                                // matches and nothing is queued.
                                isadd = false;
                                //文件不存在或MD5值不同
                                if (!File.Exists(currPath) || f.Checkcode.ToLower() != Security.GetMD5HashFromFile(currPath).ToLower())
                                {
                                    UpdateModel m = new UpdateModel();
                                    m.FileName = f.value;
                                    m.Version = f.Version;
                                    datalist.Add(m);
                                    ucodepath.Add(updateUrl + f.value);
                                    // Leaves the inner loop once the file is queued, so it is not
                                    // added twice.
                                    break;
                                }
                            }
                        }

                        //服务器新添加的文件，就直接添加
                        if (isadd)
                        {
                            UpdateModel m = new UpdateModel();
                            m.FileName = f.value;
                            m.Version = f.Version;
                            datalist.Add(m);
                            ucodepath.Add(updateUrl + f.value);
                        }

                    }
                }

                // The processes named by FeHm0bPHPu(210) and FeHm0bPHPu(226) are the same names
                // RunNewApp launches. They are killed and awaited before any file is replaced,
                // even when nothing is queued.
                Process[] localByName = Process.GetProcessesByName(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(210));
                foreach (Process p2 in localByName)
                {
                    p2.Kill();
                    p2.WaitForExit();
                }

                System.Diagnostics.Process[] localByName2 = System.Diagnostics.Process.GetProcessesByName(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(226));
                foreach (Process p2 in localByName2)
                {
                    p2.Kill();
                    p2.WaitForExit();
                }

                // With nothing queued, no queue or progress setup happens, and DownFiles goes
                // straight to RunNewApp without CopyToLocal, so the local manifest is not
                // rewritten.
                if (ucodepath.Count > 0)
                {
                    //清空缓存目录
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(236));
                    // The directory is emptied, so CopyToLocal later copies only files from this
                    // run.
                    string[] oldfiles = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(236));
                    foreach (var file in oldfiles)
                    {
                        if (File.Exists(file))
                        {
                            File.Delete(file);
                        }
                    }

                    downloadQueue.Clear();
                    total = ucodepath.Count;
                    foreach (var u in ucodepath)
                    {
                        downloadQueue.Enqueue(u.ToString());
                    }

                    // pbarTotal has Step 1, so each DownFiles call advances it by one, up to
                    // total.
                    pbarTotal.BeginInvoke(new ThreadStart(() => { pbarTotal.Maximum = total; }));
                }

                lbl_status.BeginInvoke(new ThreadStart(() => { lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(722); }));
                DownFiles();
            }
            else
            {
                lbl_status.BeginInvoke(new ThreadStart(() => { lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(752); }));
                RunNewApp();
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        private void DownFiles()
        {
            // Called once from WorkerSub and again from each download completion, giving one
            // download at a time.
            if (downloadQueue.Count > 0)
            {
                pbarFile.BeginInvoke(new ThreadStart(() => { pbarFile.Value = 0; }));
                pbarTotal.BeginInvoke(new ThreadStart(() => { pbarTotal.PerformStep(); }));
                // Computed before the dequeue, so with total 3 the first call passes 0 and 3, the
                // second 1 and 3.
                lbl_status.BeginInvoke(new ThreadStart(() => { lbl_status.Text = string.Format(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(790), total - downloadQueue.Count, total); }));
                string url = downloadQueue.Dequeue();
                WebClient wb = new WebClient();
                ServicePointManager.DefaultConnectionLimit = 8;

                wb.DownloadFileCompleted += new AsyncCompletedEventHandler(Wb_DownloadFileCompleted);
                wb.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Wb_DownloadProgressChanged);
                // Asynchronous, so the method returns at once; the next step runs in
                // Wb_DownloadFileCompleted. The target name is the URL's file name with the string
                // from FeHm0bPHPu(282) removed.
                wb.DownloadFileAsync(new Uri(url), string.Format(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(252), AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(url).Replace(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(282), "")));

            }
            else
            {
                RunNewApp();
            }
        }

        /// <summary>
        /// 文件下载进度
        /// </summary>
        private void Wb_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Integer division by 1024 gives whole kilobytes, so 1,500,000 bytes shows as 1464.
            lblkblength.BeginInvoke(new ThreadStart(() => { lblkblength.Text = string.Format(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(35634), e.BytesReceived / 1024, e.TotalBytesToReceive / 1024); }));
            // ProgressPercentage runs 0 to 100, which matches the file bar's default Maximum of
            // 100.
            pbarFile.BeginInvoke(new ThreadStart(() => { pbarFile.Value = e.ProgressPercentage; }));
        }

        /// <summary>
        /// 文件是否下载完成，下载下一个
        /// </summary>
        private void Wb_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Checks the queue itself and does not wait for DownFiles to find it empty, so copying
            // and launching run right after the last file.
            if (downloadQueue.Count > 0)
            {
                DownFiles();
            }
            else
            {
                CopyToLocal();
                RunNewApp();
            }
        }

        /// <summary>
        /// 把缓存目录里的文件拷贝到当前目录
        /// </summary>
        private void CopyToLocal()
        {
            lbl_status.BeginInvoke(new ThreadStart(() => { lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(818); }));
            // Reads the same directory that WorkerSub emptied before the downloads.
            string[] oldfiles = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory + IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(236));
            foreach (var file in oldfiles)
            {
                string fname = Path.GetFileName(file);
                if (fname.ToLower() != IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(320))//除掉当前正在运行的更新主程序
                {
                    try
                    {
                        // Overwrites existing files. A failed copy is logged and shown, and the
                        // loop goes on with the rest.
                        File.Copy(file, AppDomain.CurrentDomain.BaseDirectory + fname, true);
                    }
                    catch (Exception ex)
                    {
                        Logs.Error(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(352), ex);
                        lbl_status.BeginInvoke(new ThreadStart(() => { lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(840); }));
                    }
                }
            }

            //文件拷贝结束后再更新本地的版本文件
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities in the manifest are not fetched while
            // loading.
            doc.XmlResolver = null;
            // The manifest is downloaded a second time and saved as-is over curVersion. The next
            // run compares against this list, together with the hashes of the files on disk.
            doc.Load(updateUrl + IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(0));
            doc.Save(curVersion);
        }

        /// <summary>
        /// 运行新的程序
        /// </summary>
        private void RunNewApp()
        {
            lbl_status.BeginInvoke(new ThreadStart(() => { lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(884); }));
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            string exepath = "";
            try
            {
                // startup and mainup launch the program named by FeHm0bPHPu(226), and serviceup
                // launches the one named by FeHm0bPHPu(210). Only startup passes an argument.
                switch (mtype)
                {
                    case AutoUpdateType.startup:
                        {
                            exepath = string.Format(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(364), Application.StartupPath, IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(226));
                            proc.StartInfo.Arguments = StartArgs.startup.ToString();
                            break;
                        }
                    case AutoUpdateType.mainup:
                        {
                            exepath = string.Format(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(364), Application.StartupPath, IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(226));
                            break;
                        }
                    case AutoUpdateType.serviceup:
                        {
                            exepath = string.Format(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(364), Application.StartupPath, IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(210));
                            break;
                        }
                }
                proc.StartInfo.FileName = exepath;

                proc.Start();
                var objui = new UIPlus();
                // Called with the same process name that the serviceup case launches and WorkerSub
                // kills.
                objui.ProcessApp(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(210), 1);

            }
            catch (Exception ex)
            {
                // The path is logged to show which executable failed. The 6-second sleep leaves
                // the message on screen before the process exits.
                Logs.Error(IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(390) + exepath, ex);
                lbl_status.BeginInvoke(new ThreadStart(() => { lbl_status.Text = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(906); }));
                System.Threading.Thread.Sleep(6000);
                Environment.Exit(1);
            }
            finally
            {
                // Close frees only the Process object's resources; the started program keeps
                // running.
                proc.Close();
            }
            // The pause leaves the last status visible before the exit.
            System.Threading.Thread.Sleep(2000);

            Environment.Exit(1);
        }
    }
}
