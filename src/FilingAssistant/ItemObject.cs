using System;
using System.Collections.Generic;
using System.IO;

namespace FilingAssistant
{
    public class ItemObject
    {
        private String itemName;
        private String itemPath;
        private long objectId;
        private ItemObject parent;
        private List<ItemObject> children;
        private bool isFile;
        private long initFileLength;

        private long progress;
        private long written;
        private long length;

        public ItemObject(long objectId, String itemName, String itemPath, ItemObject parent, List<ItemObject> children, bool isFile = true, long progress = 0, long initFileLength = -1)
        { 
            this.objectId = objectId;
            this.itemName = itemName;
            this.itemPath = itemPath;
            this.progress = progress;
            this.parent = parent;
            this.children = children;
            this.isFile = isFile;
            this.initFileLength = initFileLength;
            addToParent();
            if (IsFile)
            {
                calculateLength();
            }
        }

        private void calculateLength()
        {
            if (initFileLength == -1)
            {
                Length = new FileInfo(ItemPath).Length;
            }
            else
            {
                Length = initFileLength;
            }
        }

        public void recalculateProgress(Uploader uploader)
        {
            if (!isFile)
            {
                long newLength = 0;
                long newWritten = 0;
                foreach (ItemObject child in Children)
                {
                    newLength += child.Length;
                    newWritten += child.Written;
                }
                Written = newWritten;
                Length = newLength;
            }

            if (Length > 0)
            {
                Progress = 100 * Written / Length;
            }
            else
            {
                Progress = 100;
            }
            if(Progress > 99 && isFile)
            {
                Progress = 99;
            }
            uploader.Update(ObjectId, (int)Progress, false);
            if (Parent != null)
            {
                Parent.recalculateProgress(uploader);
            }
        }

        public void addChild(ItemObject child)
        {
            if(child != null)
                children.Add(child);
        }

        private void addToParent()
        {
            if (parent != null)
            {
                parent.addChild(this);
            }

        }

        public long ObjectId { get {return objectId;} set {objectId=value;} }
        public String ItemName { get {return itemName;} set {itemName=value;} }
        public String ItemPath { get {return itemPath;} set {itemPath=value;} }
        public long Progress { get {return progress;} set {progress=value;} }
        public ItemObject Parent { get {return parent;} set {parent=value;} }
        public List<ItemObject> Children { get {return children;} set {children=value;} }
        public bool IsFile { get {return isFile;} set {isFile = value;} }
        public long Length { get { return length; } set { length = value; } }
        public long Written { get { return written; } set { written = value; } }

        public void Finished(Uploader up, bool noEval = false)
        {
            Progress = 100;
            up.Update(objectId, 100, noEval);
        }

        public void Failed(Uploader up, bool noEval = false)
        {
            Progress = -1;
            up.Update(objectId, -1, noEval);
        }

        public void Removed(Uploader up, bool noEval = false)
        {
            Progress = -2;
            up.Update(objectId, -2, noEval);
        }
    }
}
