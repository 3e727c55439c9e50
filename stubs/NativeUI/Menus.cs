// Stand-in for the NativeUI menu library: menus worked with the keys the script host reports pressed
// this frame, and drawn as text when they open and after each key they handle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GTA;

namespace NativeUI
{
    public delegate void ItemSelectEvent(UIMenu sender, UIMenuItem selectedItem, int index);
    public delegate void ListChangedEvent(UIMenu sender, UIMenuListItem listItem, int newIndex);
    public delegate void CheckboxChangeEvent(UIMenu sender, UIMenuCheckboxItem checkboxItem, bool Checked);

    public class MenuPool
    {
        readonly List<UIMenu> menus = new List<UIMenu>();

        public void Add(UIMenu menu) => menus.Add(menu);

        /// <summary>Adds an item to the parent menu that opens a new submenu.</summary>
        public UIMenu AddSubMenu(UIMenu menu, string text)
        {
            UIMenuItem item = new UIMenuItem(text, "");
            UIMenu submenu = new UIMenu(menu.Title, text) { ParentMenu = menu };
            menu.AddItem(item);
            menu.Children[item] = submenu;
            Add(submenu);
            return submenu;
        }

        public bool IsAnyMenuOpen() => menus.Any(menu => menu.Visible);

        public void RefreshIndex()
        {
            foreach (UIMenu menu in menus) menu.RefreshIndex();
        }

        /// <summary>Lets the open menu read this frame's key.</summary>
        public void ProcessMenus() => menus.FirstOrDefault(menu => menu.Visible)?.ProcessControl();
    }

    public class UIMenu
    {
        static UIMenu shown;
        bool visible;

        public UIMenu(string title, string subtitle)
        {
            Title = title;
            Subtitle = subtitle;
        }

        /// <summary>
        /// Only these three events exist here. NativeUI's UIMenu also raises others, such as
        /// OnIndexChange, OnMenuChange and OnMenuClose, so in this stub moving the selection,
        /// switching menus or closing with Back notifies no handler.
        /// </summary>
        public event ItemSelectEvent OnItemSelect;
        public event ListChangedEvent OnListChange;
        public event CheckboxChangeEvent OnCheckboxChange;

        internal string Title { get; }
        internal string Subtitle { get; }
        internal UIMenu ParentMenu { get; set; }
        internal List<UIMenuItem> MenuItems { get; } = new List<UIMenuItem>();
        internal int CurrentSelection { get; private set; }
        internal Dictionary<UIMenuItem, UIMenu> Children { get; } = new Dictionary<UIMenuItem, UIMenu>();

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (!value) return;
                shown = this;
                Draw();
            }
        }

        public void AddItem(UIMenuItem item) => MenuItems.Add(item);

        public void RefreshIndex() => CurrentSelection = 0;

        /// <summary>
        /// Acts on at most one key per call, the single key Game.IsKeyPressed reports for this
        /// frame, and redraws only after a key it handles. NativeUI instead draws every visible
        /// menu on each ProcessMenus call.
        /// </summary>
        internal void ProcessControl()
        {
            if (MenuItems.Count == 0) return;
            UIMenuItem item = MenuItems[CurrentSelection];
            if (Game.IsKeyPressed(Keys.Up)) CurrentSelection = (CurrentSelection + MenuItems.Count - 1) % MenuItems.Count;
            else if (Game.IsKeyPressed(Keys.Down)) CurrentSelection = (CurrentSelection + 1) % MenuItems.Count;
            else if ((Game.IsKeyPressed(Keys.Left) || Game.IsKeyPressed(Keys.Right)) && item is UIMenuListItem list)
            {
                int step = Game.IsKeyPressed(Keys.Left) ? list.Items.Count - 1 : 1;
                list.Index = (list.Index + step) % list.Items.Count;
                OnListChange?.Invoke(this, list, list.Index);
            }
            else if (Game.IsKeyPressed(Keys.Enter) && item is UIMenuCheckboxItem checkbox)
            {
                checkbox.Checked = !checkbox.Checked;
                OnCheckboxChange?.Invoke(this, checkbox, checkbox.Checked);
            }
            else if (Game.IsKeyPressed(Keys.Enter))
            {
                OnItemSelect?.Invoke(this, item, CurrentSelection);
                UIMenu submenu;
                if (Children.TryGetValue(item, out submenu))
                {
                    visible = false;
                    submenu.Visible = true;
                }
            }
            else if (Game.IsKeyPressed(Keys.Back))
            {
                visible = false;
                if (ParentMenu != null) ParentMenu.Visible = true;
                else Console.WriteLine("Menu closed");
                return;
            }
            else return;
            // A handler may have opened another menu (or built a new one); only the menu on screen is drawn.
            if (shown == this && visible) Draw();
        }

        void Draw()
        {
            Console.WriteLine("[" + Title + " | " + Subtitle + "]");
            for (int i = 0; i < MenuItems.Count; i++)
                Console.WriteLine((i == CurrentSelection ? "> " : "  ") + MenuItems[i].Line);
            string description = MenuItems.Count > 0 ? MenuItems[CurrentSelection].Description : "";
            if (!string.IsNullOrEmpty(description)) Console.WriteLine("  (" + description + ")");
        }
    }

    public class UIMenuItem
    {
        public UIMenuItem(string text, string description)
        {
            Text = text;
            Description = description;
        }

        public string Text { get; set; }
        internal string Description { get; }

        internal virtual string Line => Text;
    }

    public class UIMenuListItem : UIMenuItem
    {
        public UIMenuListItem(string text, List<dynamic> items, int index) : base(text, "")
        {
            Items = items;
            Index = index;
        }

        public List<dynamic> Items { get; }
        internal int Index { get; set; }

        internal override string Line => Text + ": < " + Items[Index] + " >";
    }

    public class UIMenuCheckboxItem : UIMenuItem
    {
        public UIMenuCheckboxItem(string text, bool check, string description = "") : base(text, description)
        {
            Checked = check;
        }

        public bool Checked { get; set; }

        internal override string Line => (Checked ? "[x] " : "[ ] ") + Text;
    }
}
