/*
 * Hosts a drag-and-drop window. On load it logs in to the configured server and builds the shared
 * Uploader from the session and the configured target folder. It then starts a background pipe
 * listener that serves RemoteCaller. Dropped files go to Uploader.current, which calls ShowRow and
 * ShowStatus from worker threads; both marshal their updates onto the UI thread.
 */
using System;
using System.Configuration;
using System.Threading;
using System.Windows.Forms;
using FilingAssistant.VelritoApi;

namespace FilingAssistant
{
    public class DropTarget : Form
    {
        private ListView list = new ListView() { Dock = DockStyle.Fill, View = View.Details };
        private Label status = new Label() { Dock = DockStyle.Bottom };
        /// <summary>
        /// Set only once OnLoad has got past login and config; stays null when either fails.
        /// </summary>
        private PipeThread pipe;

        public DropTarget()
        {
            Text = "Ablageassistent";
            ClientSize = new System.Drawing.Size(400, 300);
            AllowDrop = true;
            list.Columns.Add("Name", 180);
            list.Columns.Add("Status", 100);
            Controls.Add(list);
            Controls.Add(status);
            Load += OnLoad;
            // Offers a copy effect only for file-list data, so any other kind of drag is refused.
            DragEnter += (sender, e) => e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
            // Relies on Uploader.current being set by OnLoad; after a failed load AllowDrop is
            // false, so no drop reaches this handler.
            DragDrop += (sender, e) => Uploader.current.Upload((String[])e.Data.GetData(DataFormats.FileDrop));
            FormClosed += (sender, e) => { if (pipe != null) pipe.started = false; };
        }

        private void OnLoad(object sender, EventArgs e)
        {
            try
            {
                String server = ConfigurationManager.AppSettings["server"];
                // The session id returned here authenticates every later call, starting with the
                // config request.
                String sessionId = Api.SessionClient(server).login(ConfigurationManager.AppSettings["user"], ConfigurationManager.AppSettings["password"]);
                ConfigResponse config = Api.FilingAssistantClient(server).config(new config() { arg0 = new ConfigRequest() { sessionId = sessionId } }).@return;
                // The uploader must exist before the pipe listener starts, because RemoteCaller
                // calls go straight to Uploader.current.
                Uploader.current = new Uploader(this, server, sessionId, config.config.GetLong("target", 0));
                pipe = new PipeThread("RemoteCaller", typeof(RemoteCaller));
                new Thread(pipe.ListenPipe) { IsBackground = true }.Start();
                status.Text = "Bereit";
            }
            catch (Exception ex)
            {
                // Any failure in login, config or listener start leaves its message in the status
                // bar and disables drops.
                status.Text = ex.Message;
                AllowDrop = false;
            }
        }

        public void ShowRow(long objectId, String name, String state)
        {
            // Called from upload threads; BeginInvoke queues the update on the UI thread without
            // waiting for it.
            BeginInvoke((MethodInvoker)delegate
            {
                // Rows are keyed by the object id text, so repeated updates for one object
                // overwrite its state column instead of adding rows.
                ListViewItem row = list.Items[objectId.ToString()];
                if (row == null)
                {
                    row = list.Items.Add(objectId.ToString(), name, -1);
                    // Adds the empty state column so that SubItems[1] exists below.
                    row.SubItems.Add("");
                }
                row.SubItems[1].Text = state;
            });
        }

        public void ShowStatus(String text)
        {
            BeginInvoke((MethodInvoker)delegate { status.Text = text; });
        }
    }
}
