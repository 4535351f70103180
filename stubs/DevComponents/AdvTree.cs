// Stand-in for the DevComponents DotNetBar UI library (DevComponents.AdvTree), written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public delegate void AdvTreeNodeEventHandler(object sender, AdvTreeNodeEventArgs e);

    public class AdvTreeNodeEventArgs : EventArgs
    {
        public AdvTreeNodeEventArgs(Node node)
        {
            Node = node;
        }

        public Node Node { get; private set; }
    }

    /// <summary>A tree of nodes with cells; the cells of a node are shown side by side in its line.</summary>
    public class AdvTree : TreeView, ISupportInitialize
    {
        private readonly ImageList mImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        private readonly Dictionary<Image, int> mImageIndex = new Dictionary<Image, int>();

        public AdvTree()
        {
            Nodes = new NodeCollection(this, null);
            Columns = new List<ColumnHeader>();
            BackgroundStyle = new ElementStyle();
            ImageList = mImages;
            HideSelection = false;
        }

        public new NodeCollection Nodes { get; private set; }

        /// <summary>
        /// Never read by this stub, so no column headers are shown. DotNetBar's AdvTree shows these
        /// columns as headers above the nodes.
        /// </summary>
        public List<ColumnHeader> Columns { get; private set; }

        public ElementStyle BackgroundStyle { get; private set; }

        /// <summary>
        /// Stored only, together with DragDropNodeCopyEnabled. Nodes cannot be dragged in this
        /// stub. In DotNetBar's AdvTree these turn on moving nodes, or copying them, by drag and
        /// drop.
        /// </summary>
        public bool DragDropEnabled { get; set; }

        public bool DragDropNodeCopyEnabled { get; set; }

        public string LicenseKey { get; set; }

        public NodeConnector NodesConnector { get; set; }

        public ElementStyle NodeStyle { get; set; }

        /// <summary>
        /// Stored only. This stub is built on a tree view, so it always selects whole nodes.
        /// DotNetBar's AdvTree selects single cells when this is set.
        /// </summary>
        public bool SelectionPerCell { get; set; }

        public new Node SelectedNode
        {
            get { return base.SelectedNode != null ? base.SelectedNode.Tag as Node : null; }
            set { base.SelectedNode = value != null ? value.TreeNode : null; }
        }

        public event AdvTreeNodeEventHandler AfterNodeSelect;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            AfterNodeSelect?.Invoke(this, new AdvTreeNodeEventArgs(SelectedNode));
        }

        internal int ImageIndexOf(Image image)
        {
            if (image == null)
            {
                return -1;
            }
            int index;
            if (!mImageIndex.TryGetValue(image, out index))
            {
                mImages.Images.Add(image);
                index = mImages.Images.Count - 1;
                mImageIndex[image] = index;
            }
            return index;
        }
    }

    /// <summary>A node; its first cell holds its text.</summary>
    public class Node
    {
        private Image mImage;

        internal readonly TreeNode TreeNode = new TreeNode();
        internal NodeCollection Owner;

        public Node()
        {
            TreeNode.Tag = this;
            Cells = new CellCollection(this);
            Cells.Add(new Cell());
            Nodes = new NodeCollection(null, this);
        }

        public string Text
        {
            get { return Cells[0].Text; }
            set { Cells[0].Text = value; }
        }

        public Image Image
        {
            get { return mImage; }
            set { mImage = value; UpdateImage(); }
        }

        public object Tag { get; set; }

        public CellCollection Cells { get; private set; }

        public NodeCollection Nodes { get; private set; }

        /// <summary>Takes the node out of its tree.</summary>
        public void Remove()
        {
            if (Owner != null)
            {
                Owner.Remove(this);
            }
        }

        internal AdvTree Tree
        {
            get { return TreeNode.TreeView as AdvTree; }
        }

        internal void UpdateText()
        {
            List<string> parts = new List<string>();
            foreach (Cell cell in Cells)
            {
                if (!string.IsNullOrEmpty(cell.Text))
                {
                    parts.Add(cell.Text);
                }
            }
            // All non-empty cells are joined into the one text of the underlying tree node.
            // DotNetBar's AdvTree draws each cell in its own column instead.
            TreeNode.Text = string.Join("  |  ", parts.ToArray());
        }

        internal void UpdateImage()
        {
            if (Tree != null)
            {
                TreeNode.ImageIndex = TreeNode.SelectedImageIndex = Tree.ImageIndexOf(mImage);
            }
            foreach (Node child in Nodes)
            {
                child.UpdateImage();
            }
        }
    }

    /// <summary>Nodes of a tree or of a parent node.</summary>
    public class NodeCollection : IEnumerable
    {
        private readonly List<Node> mList = new List<Node>();
        private readonly AdvTree mTree;
        private readonly Node mParent;

        internal NodeCollection(AdvTree tree, Node parent)
        {
            mTree = tree;
            mParent = parent;
        }

        private TreeNodeCollection Target
        {
            get { return mTree != null ? ((TreeView)mTree).Nodes : mParent.TreeNode.Nodes; }
        }

        public Node this[int index]
        {
            get { return mList[index]; }
        }

        public int Count
        {
            get { return mList.Count; }
        }

        public int Add(Node node)
        {
            node.Owner = this;
            mList.Add(node);
            Target.Add(node.TreeNode);
            node.UpdateImage();
            return mList.Count - 1;
        }

        public void Remove(Node node)
        {
            if (mList.Remove(node))
            {
                node.TreeNode.Remove();
                node.Owner = null;
            }
        }

        public void Clear()
        {
            foreach (Node node in mList)
            {
                node.Owner = null;
            }
            mList.Clear();
            Target.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Node>(mList).GetEnumerator();
        }
    }

    /// <summary>A cell of a node.</summary>
    public class Cell
    {
        private string mText = string.Empty;

        internal Node Node;

        public string Text
        {
            get { return mText; }
            set
            {
                mText = value ?? string.Empty;
                if (Node != null)
                {
                    Node.UpdateText();
                }
            }
        }
    }

    /// <summary>The cells of a node.</summary>
    public class CellCollection : IEnumerable
    {
        private readonly List<Cell> mList = new List<Cell>();
        private readonly Node mNode;

        internal CellCollection(Node node)
        {
            mNode = node;
        }

        public Cell this[int index]
        {
            get { return mList[index]; }
        }

        public int Count
        {
            get { return mList.Count; }
        }

        public void Add(Cell cell)
        {
            cell.Node = mNode;
            mList.Add(cell);
            mNode.UpdateText();
        }

        public IEnumerator GetEnumerator()
        {
            return mList.GetEnumerator();
        }
    }

    /// <summary>A column of the tree.</summary>
    public class ColumnHeader
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public ColumnWidth Width { get; } = new ColumnWidth();
    }

    /// <summary>Width of a column.</summary>
    public class ColumnWidth
    {
        public int Absolute { get; set; }
    }

    /// <summary>Lines between nodes; kept, not drawn.</summary>
    public class NodeConnector
    {
        public Color LineColor { get; set; }
    }
}
