// Stands in for DevExpress.Xpf.Docking (DevExpress, not served on NuGet): the dock layout
// manager with its layout root and float groups, the panels and groups, the dock controller,
// activation, and saving/restoring the layout (as plain XML) through a serialization controller.

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Utils.Serializing.Helpers;
using DevExpress.Xpf.Docking.Base;

using System;

namespace DevExpress.Xpf.Docking
{
    #region Enums

    public enum ClosingBehavior
    {
        Default,
        ImmediatelyRemove
    }

    public enum DockOperation
    {
        Float,
        Close
    }

    public enum ClosePageButtonShowMode
    {
        Default,
        InActiveTabPageAndTabHeader
    }

    #endregion

    #region Layout items

    /// <summary>
    /// A dock item: a captioned content host inside a group.
    /// </summary>
    public abstract class BaseLayoutItem : ContentControl
    {
        #region Fields

        private bool _isActive;

        #endregion

        #region Properties

        public object Caption { get; set; }

        public string Description { get; set; }

        public ClosingBehavior ClosingBehavior { get; set; }

        public bool AllowContextMenu { get; set; } = true;

        public bool AllowHide { get; set; } = true;

        public ICommand CloseCommand { get; set; }

        public ImageSource CaptionImage { get; set; }

        public bool ShowCaptionImage { get; set; } = true;

        public Size LayoutSize => RenderSize;

        /// <summary>
        /// Setting it on an item of a manager activates the item there.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (value && Manager != null)
                {
                    Manager.Activate(this);
                }
                else
                {
                    _isActive = value;
                }
            }
        }

        internal DockLayoutManager Manager { get; private set; }

        internal LayoutGroup Group { get; set; }

        #endregion

        #region Internal Functions

        internal void SetActive(bool isActive)
        {
            _isActive = isActive;
        }

        internal virtual void SetManager(DockLayoutManager manager)
        {
            Manager = manager;
        }

        internal virtual IEnumerable<BaseLayoutItem> GetDescendants()
        {
            return Enumerable.Empty<BaseLayoutItem>();
        }

        #endregion
    }

    public abstract class ContentItem : BaseLayoutItem
    {
    }

    /// <summary>
    /// A panel holding one view.
    /// </summary>
    public class LayoutPanel : ContentItem
    {
        public UIElement Control => Content as UIElement;
    }

    /// <summary>
    /// A group of items.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class LayoutGroup : BaseLayoutItem
    {
        public LayoutGroup()
        {
            Items = new BaseLayoutItemCollection(this);
        }

        public BaseLayoutItemCollection Items { get; }

        public BaseLayoutItem this[int index] => Items[index];

        internal override void SetManager(DockLayoutManager manager)
        {
            base.SetManager(manager);

            foreach (var item in Items)
            {
                item.SetManager(manager);
            }
        }

        internal override IEnumerable<BaseLayoutItem> GetDescendants()
        {
            return Items.SelectMany(item => new[] { item }.Concat(item.GetDescendants()));
        }
    }

    /// <summary>
    /// A group shown in its own floating window at FloatLocation with FloatSize.
    /// </summary>
    public class FloatGroup : LayoutGroup
    {
        public Size FloatSize { get; set; }

        public Point FloatLocation { get; set; }
    }

    /// <summary>
    /// The items of a group; an item added joins the group and its manager.
    /// </summary>
    public class BaseLayoutItemCollection : ObservableCollection<BaseLayoutItem>
    {
        private readonly LayoutGroup _owner;

        public BaseLayoutItemCollection(LayoutGroup owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            item.Group = _owner;
            item.SetManager(_owner.Manager);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Group = null;
            this[index].SetManager(null);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.Group = null;
                item.SetManager(null);
            }

            base.ClearItems();
        }
    }

    /// <summary>
    /// The float groups of a manager.
    /// </summary>
    public class FloatGroupCollection : ObservableCollection<FloatGroup>
    {
        private readonly DockLayoutManager _owner;

        public FloatGroupCollection(DockLayoutManager owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, FloatGroup item)
        {
            item.SetManager(_owner);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].SetManager(null);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.SetManager(null);
            }

            base.ClearItems();
        }
    }

    #endregion

    #region Manager

    /// <summary>
    /// Holds the docked layout (LayoutRoot) and the floating groups, tracks the active item and
    /// saves/restores the layout.
    /// </summary>
    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : Control
    {
        #region Fields

        private LayoutGroup _layoutRoot;

        private ISerializationController _serializationController;

        #endregion

        #region CTOR

        public DockLayoutManager()
        {
            FloatGroups = new FloatGroupCollection(this);
            DockController = new DockController(this);
        }

        #endregion

        #region Events

        public event DockItemActivatedEventHandler DockItemActivated;

        public event DockOperationCompletedEventHandler DockOperationCompleted;

        #endregion

        #region Properties

        public LayoutGroup LayoutRoot
        {
            get => _layoutRoot;
            set
            {
                _layoutRoot?.SetManager(null);
                _layoutRoot = value;
                _layoutRoot?.SetManager(this);
            }
        }

        public FloatGroupCollection FloatGroups { get; }

        public ObservableCollection<BaseLayoutItem> DecomposedItems { get; } = new ObservableCollection<BaseLayoutItem>();

        public BaseLayoutItem ActiveDockItem { get; private set; }

        public BaseLayoutItem ActiveLayoutItem => ActiveDockItem;

        public IDockController DockController { get; }

        public ClosePageButtonShowMode ClosePageButtonShowMode { get; set; }

        private ISerializationController SerializationController =>
            _serializationController ??= CreateSerializationController();

        #endregion

        #region Public Functions

        /// <summary>
        /// Every item under the layout root and every float group with its items.
        /// </summary>
        public BaseLayoutItem[] GetItems()
        {
            var rootItems = LayoutRoot?.GetDescendants() ?? Enumerable.Empty<BaseLayoutItem>();
            var floatItems = FloatGroups.SelectMany(group => new BaseLayoutItem[] { group }.Concat(group.GetDescendants()));
            return rootItems.Concat(floatItems).ToArray();
        }

        public void Activate(BaseLayoutItem item)
        {
            var oldItem = ActiveDockItem;

            if (oldItem == item)
            {
                return;
            }

            oldItem?.SetActive(false);
            ActiveDockItem = item;
            item?.SetActive(true);
            DockItemActivated?.Invoke(this, new DockItemActivatedEventArgs(item, oldItem));
        }

        public void SaveLayoutToStream(Stream stream)
        {
            SerializationController.SaveLayout(stream);
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            SerializationController.RestoreLayout(stream);
        }

        #endregion

        #region Protected Functions

        protected virtual ISerializationController CreateSerializationController()
        {
            return new SerializationController(this);
        }

        #endregion

        #region Internal Functions

        internal void OnItemRemoved(BaseLayoutItem item)
        {
            if (ActiveDockItem != null && (ActiveDockItem == item || item.GetDescendants().Contains(ActiveDockItem)))
            {
                ActiveDockItem.SetActive(false);
                ActiveDockItem = null;
            }

            DockOperationCompleted?.Invoke(this, new DockOperationCompletedEventArgs(item, DockOperation.Close));
        }

        #endregion
    }

    /// <summary>
    /// Dock operations on the items of a manager.
    /// </summary>
    public interface IDockController
    {
        bool Close(BaseLayoutItem item);

        bool RemoveItem(BaseLayoutItem item);

        bool Rename(BaseLayoutItem item);
    }

    public class DockController : IDockController
    {
        public DockController(DockLayoutManager container)
        {
            Container = container;
        }

        public DockLayoutManager Container { get; }

        /// <summary>
        /// Takes the item out of its group; a float group left empty goes too.
        /// </summary>
        public bool Close(BaseLayoutItem item)
        {
            return RemoveItem(item);
        }

        public bool RemoveItem(BaseLayoutItem item)
        {
            var group = item.Group;

            if (item is FloatGroup floatGroup && Container.FloatGroups.Remove(floatGroup))
            {
                Container.OnItemRemoved(item);
                return true;
            }

            if (group == null || !group.Items.Remove(item))
            {
                return false;
            }

            if (group is FloatGroup emptyGroup && emptyGroup.Items.Count == 0)
            {
                Container.FloatGroups.Remove(emptyGroup);
            }

            Container.OnItemRemoved(item);
            return true;
        }

        /// <summary>
        /// Renaming is an in-place caption editor, which the stand-in does not have.
        /// </summary>
        public bool Rename(BaseLayoutItem item)
        {
            return false;
        }
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Saves and restores a manager's layout.
    /// </summary>
    public interface ISerializationController
    {
        void SaveLayout(Stream stream);

        void RestoreLayout(Stream stream);
    }

    /// <summary>
    /// Writes the layout as XML: the layout root's items and each float group, every item by its
    /// type name, name, caption and settings. Restoring builds each item through CreateItemByType.
    /// </summary>
    public class SerializationController : ISerializationController
    {
        #region Fields

        private const string RootElement = "Layout";

        private const string LayoutRootElement = "LayoutRoot";

        private const string ItemElement = "Item";

        #endregion

        #region CTOR

        public SerializationController(DockLayoutManager container)
        {
            Container = container;
        }

        #endregion

        #region Properties

        public DockLayoutManager Container { get; }

        #endregion

        #region Public Functions

        /// <summary>
        /// Writes XML in this stub's own shape: a Layout root with Item elements. DevExpress's
        /// DockLayoutManager saves in its XtraSerializer format instead. A file saved by the real
        /// control therefore has no LayoutRoot or Item elements, and RestoreLayout here turns it
        /// into an empty layout.
        /// </summary>
        public void SaveLayout(Stream stream)
        {
            var layout = new XElement(RootElement,
                                      new XElement(LayoutRootElement, Container.LayoutRoot?.Items.Select(WriteItem)),
                                      Container.FloatGroups.Select(WriteItem));

            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = new UTF8Encoding(false), CloseOutput = false };

            using (var writer = XmlWriter.Create(stream, settings))
            {
                layout.Save(writer);
            }
        }

        /// <summary>
        /// Replaces the items of the layout root and the float groups with the stored ones.
        /// </summary>
        public void RestoreLayout(Stream stream)
        {
            var layout = XElement.Load(stream);

            Container.FloatGroups.Clear();
            Container.LayoutRoot ??= new LayoutGroup();
            Container.LayoutRoot.Items.Clear();

            foreach (var item in layout.Element(LayoutRootElement)?.Elements(ItemElement).Select(ReadItem) ?? Enumerable.Empty<BaseLayoutItem>())
            {
                if (item != null)
                {
                    Container.LayoutRoot.Items.Add(item);
                }
            }

            foreach (var group in layout.Elements(ItemElement).Select(ReadItem).OfType<FloatGroup>())
            {
                Container.FloatGroups.Add(group);
            }
        }

        #endregion

        #region Protected Functions

        /// <summary>
        /// A new item for the stored type name, or null for a type this controller does not know.
        /// </summary>
        protected virtual BaseLayoutItem CreateItemByType(XtraPropertyInfo info, string typeStr)
        {
            // Only these three types are rebuilt here. The real control also restores types such
            // as TabbedGroup, DocumentGroup and DocumentPanel; in this stub any other stored type
            // becomes null and is dropped together with its children.
            switch (typeStr)
            {
                case nameof(LayoutPanel):
                    return new LayoutPanel();
                case nameof(LayoutGroup):
                    return new LayoutGroup();
                case nameof(FloatGroup):
                    return new FloatGroup();
                default:
                    return null;
            }
        }

        #endregion

        #region Private Functions

        private static XElement WriteItem(BaseLayoutItem item)
        {
            var element = new XElement(ItemElement,
                                       new XAttribute("Type", item.GetType().Name),
                                       new XAttribute(nameof(item.Name), item.Name ?? string.Empty),
                                       new XAttribute(nameof(item.Caption), item.Caption?.ToString() ?? string.Empty),
                                       new XAttribute(nameof(item.ClosingBehavior), item.ClosingBehavior),
                                       new XAttribute(nameof(item.AllowHide), item.AllowHide),
                                       new XAttribute(nameof(item.AllowContextMenu), item.AllowContextMenu));

            if (item.Description != null)
            {
                element.Add(new XAttribute(nameof(item.Description), item.Description));
            }

            if (item is FloatGroup floatGroup)
            {
                element.Add(new XAttribute(nameof(floatGroup.FloatLocation), floatGroup.FloatLocation.ToString(CultureInfo.InvariantCulture)),
                            new XAttribute(nameof(floatGroup.FloatSize), floatGroup.FloatSize.ToString(CultureInfo.InvariantCulture)));
            }

            if (item is LayoutGroup group)
            {
                element.Add(group.Items.Select(WriteItem));
            }

            return element;
        }

        private BaseLayoutItem ReadItem(XElement element)
        {
            var name = (string)element.Attribute(nameof(BaseLayoutItem.Name));
            var item = CreateItemByType(new XtraPropertyInfo(name, element), (string)element.Attribute("Type"));

            if (item == null)
            {
                return null;
            }

            item.Name = name ?? string.Empty;
            item.Caption = (string)element.Attribute(nameof(BaseLayoutItem.Caption));
            item.Description = (string)element.Attribute(nameof(BaseLayoutItem.Description));
            item.ClosingBehavior = (ClosingBehavior)System.Enum.Parse(typeof(ClosingBehavior), (string)element.Attribute(nameof(BaseLayoutItem.ClosingBehavior)) ?? nameof(ClosingBehavior.Default));
            item.AllowHide = (bool?)element.Attribute(nameof(BaseLayoutItem.AllowHide)) ?? true;
            item.AllowContextMenu = (bool?)element.Attribute(nameof(BaseLayoutItem.AllowContextMenu)) ?? true;

            if (item is FloatGroup floatGroup)
            {
                floatGroup.FloatLocation = Point.Parse((string)element.Attribute(nameof(FloatGroup.FloatLocation)) ?? "0,0");
                floatGroup.FloatSize = Size.Parse((string)element.Attribute(nameof(FloatGroup.FloatSize)) ?? "0,0");
            }

            if (item is LayoutGroup group)
            {
                foreach (var child in element.Elements(ItemElement).Select(ReadItem).Where(child => child != null))
                {
                    group.Items.Add(child);
                }
            }

            return item;
        }

        #endregion
    }

    #endregion
}

namespace DevExpress.Xpf.Docking.Base
{
    public delegate void DockItemActivatedEventHandler(object sender, DockItemActivatedEventArgs e);

    /// <summary>
    /// The newly active item and the one active before.
    /// </summary>
    public class DockItemActivatedEventArgs : EventArgs
    {
        public DockItemActivatedEventArgs(BaseLayoutItem item, BaseLayoutItem oldItem)
        {
            Item = item;
            OldItem = oldItem;
        }

        public BaseLayoutItem Item { get; }

        public BaseLayoutItem OldItem { get; }
    }

    public delegate void DockOperationCompletedEventHandler(object sender, DockOperationCompletedEventArgs e);

    public class DockOperationCompletedEventArgs : EventArgs
    {
        public DockOperationCompletedEventArgs(BaseLayoutItem item, DockOperation dockOperation)
        {
            Item = item;
            DockOperation = dockOperation;
        }

        public BaseLayoutItem Item { get; }

        public DockOperation DockOperation { get; }
    }
}

namespace DevExpress.Xpf.Docking.Platform
{
    /// <summary>
    /// The window that shows a float group.
    /// </summary>
    public class FloatingPaneWindow : Window
    {
        public Rect Bounds => new Rect(Left, Top, Width, Height);
    }
}
