/*
 * Turns dropped paths into server objects and streams file contents to them on background threads.
 * Build walks the paths depth-first, creating one server object per file or folder under the
 * configured target. Each item is recorded both in the caller's list and in the shared batch. Send
 * uploads every file in 64 KiB chunks, then settles each folder from its children. Update redraws
 * rows and, once every batched item is done, asks the server which forms and actions it offers for
 * the successful ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using FilingAssistant.VelritoApi;

namespace FilingAssistant
{
    public class Uploader
    {
        /// <summary>
        /// Set by DropTarget after login; RemoteCaller and the drop handler both go through it.
        /// </summary>
        public static Uploader current;

        private const int ChunkSize = 65536;
        private DropTarget window;
        private String server;
        private String sessionId;
        private long target;
        /// <summary>
        /// Every item added since the last evaluation, shared across upload threads and guarded by
        /// locking the list itself.
        /// </summary>
        private List<ItemObject> batch = new List<ItemObject>();

        public Uploader(DropTarget window, String server, String sessionId, long target)
        {
            this.window = window;
            this.server = server;
            this.sessionId = sessionId;
            this.target = target;
        }

        public void Upload(String[] paths)
        {
            // Build and Send both run on the new background thread, so server calls never block
            // the window.
            new Thread(() => Send(Build(paths))) { IsBackground = true }.Start();
        }

        public void Upload(long objectId, String path)
        {
            List<ItemObject> items = new List<ItemObject>();
            // Unlike Build, this creates nothing on the server; the object already exists and only
            // its content is sent.
            Add(items, new ItemObject(objectId, Path.GetFileName(path), path, null, null));
            new Thread(() => Send(items)) { IsBackground = true }.Start();
        }

        public List<ItemObject> Build(String[] paths)
        {
            List<ItemObject> items = new List<ItemObject>();
            // An exception stops the remaining paths, but the items created so far are still
            // returned and sent.
            try
            {
                foreach (String path in paths)
                {
                    Create(items, path, null);
                }
            }
            catch (Exception e)
            {
                window.ShowStatus(e.Message);
            }
            return items;
        }

        private void Create(List<ItemObject> items, String path, ItemObject parent)
        {
            bool folder = Directory.Exists(path);
            String name = Path.GetFileName(path);
            // Top-level entries go under the configured target, nested ones under their parent's
            // newly created object id.
            long objectId = Api.ObjectClient(server).create(sessionId, Api.Map(Api.Entry("parent", parent == null ? target : parent.ObjectId), Api.Entry("name", name), Api.Entry("folder", folder)));
            // Folders get a child list; the last argument marks files, which Send later tells
            // apart by IsFile.
            ItemObject item = new ItemObject(objectId, name, path, parent, folder ? new List<ItemObject>() : null, !folder);
            Add(items, item);
            if (folder)
            {
                // Each parent is added before its contents, so items ends up in pre-order, with
                // every folder ahead of everything inside it.
                foreach (String child in Directory.GetFileSystemEntries(path))
                {
                    Create(items, child, item);
                }
            }
        }

        private void Add(List<ItemObject> items, ItemObject item)
        {
            items.Add(item);
            lock (batch)
            {
                batch.Add(item);
            }
            // noEval keeps the batch from being judged complete while the tree is still being
            // built.
            Update(item.ObjectId, 0, true);
        }

        public void Send(List<ItemObject> items)
        {
            foreach (ItemObject item in items)
            {
                if (item.IsFile)
                {
                    Send(item);
                }
            }
            // Walking backwards visits nested folders before the folders that contain them, so a
            // subfolder's outcome is set before its parent checks its children.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].IsFile)
                {
                    continue;
                }
                // Only a direct child with progress -1 fails the folder; other negative values do
                // not.
                if (items[i].Children.Exists(child => child.Progress == -1))
                {
                    items[i].Failed(this);
                }
                else
                {
                    items[i].Finished(this);
                }
            }
        }

        private void Send(ItemObject item)
        {
            // A file deleted between Build and Send is reported as removed, and no upload is
            // attempted.
            if (!File.Exists(item.ItemPath))
            {
                item.Removed(this);
                return;
            }
            try
            {
                VelritoApi.Object client = Api.ObjectClient(server);
                using (FileStream stream = File.OpenRead(item.ItemPath))
                {
                    int read;
                    // The loop stops after the first short read, so a file whose size is an exact
                    // multiple of ChunkSize ends with one empty chunk at its final offset.
                    do
                    {
                        byte[] chunk = new byte[ChunkSize];
                        read = stream.Read(chunk, 0, ChunkSize);
                        // Shrinks the chunk to the bytes actually read; an empty file sends a
                        // single empty chunk at offset 0.
                        System.Array.Resize(ref chunk, read);
                        // The third argument is the byte offset already written. For a 100000-byte
                        // file the calls send 65536 bytes at 0 and then 34464 at 65536.
                        client.upload(sessionId, item.ObjectId, item.Written, chunk);
                        item.Written += read;
                        item.recalculateProgress(this);
                    } while (read == ChunkSize);
                }
                item.Finished(this);
            }
            catch (Exception)
            {
                // Any failure in opening, reading or uploading marks the whole file failed.
                item.Failed(this);
            }
        }

        /// <summary>
        /// progress is the value shown in the row: 100, -1 and -2 map to the finished, error and
        /// removed labels, and anything else shows as, for example, "42 %".
        /// </summary>
        public void Update(long objectId, int progress, bool noEval)
        {
            List<ItemObject> done = null;
            lock (batch)
            {
                // An item missing from the batch gets no row update but can still trigger the
                // evaluation below.
                ItemObject item = batch.Find(i => i.ObjectId == objectId);
                if (item != null)
                {
                    window.ShowRow(objectId, item.ItemName, progress == 100 ? "fertig" : progress == -1 ? "Fehler" : progress == -2 ? "entfernt" : progress + " %");
                }
                // The batch is complete when every item is at 100 or negative. Only the items at
                // 100 are evaluated, and the batch is cleared so the next drop starts fresh.
                if (!noEval && batch.Count > 0 && batch.TrueForAll(i => i.Progress == 100 || i.Progress < 0))
                {
                    done = batch.FindAll(i => i.Progress == 100);
                    batch.Clear();
                }
            }
            if (done != null)
            {
                // Runs after the lock is released, so its network calls do not hold up updates
                // from other threads.
                Evaluate(done);
            }
        }

        private void Evaluate(List<ItemObject> done)
        {
            try
            {
                // One request listing the successful object ids is reused for both the forms call
                // and the actions call.
                FilingAssistantRequest request = new FilingAssistantRequest() { sessionId = sessionId, objects = Api.Array(done.ConvertAll(item => Api.Property(item.ObjectId)).ToArray()) };
                VelritoApi.FilingAssistant client = Api.FilingAssistantClient(server);
                window.ShowStatus("Formulare: " + Names(client.forms(new forms() { arg0 = request }).@return.forms) + "; Aktionen: " + Names(client.actions(new actions() { arg0 = request }).@return.actions));
            }
            catch (Exception e)
            {
                window.ShowStatus(e.Message);
            }
        }

        private static String Names(PropertyArray offers)
        {
            List<String> names = new List<String>();
            // Items is null when the array holds no elements, hence the fallback; an offer without
            // a name adds an empty entry.
            foreach (Property offer in offers.properties.Items ?? new Property[0])
            {
                names.Add(offer.GetMap().GetString("name", ""));
            }
            return String.Join(", ", names);
        }
    }
}
