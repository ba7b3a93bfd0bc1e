// Small working replacement of LemonUI for ScriptHookVDotNet v3, written from ArmorKit's calls:
// pooled menus take the frontend controls and draw themselves through the game's text drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GTA;
using GTA.UI;
using LemonUI.Elements;
using LemonUI.Menus;

namespace LemonUI
{
    public class ObjectPool
    {
        readonly List<NativeMenu> menus = new List<NativeMenu>();

        public bool AreAnyVisible => menus.Any(menu => menu.Visible);

        public void Add(NativeMenu menu) => menus.Add(menu);

        public void HideAll() => menus.ForEach(menu => menu.Visible = false);

        /// <summary>The first visible menu takes this frame's frontend input; then every visible menu draws.</summary>
        public void Process()
        {
            // Only the first visible menu, in the order added, reads the frontend controls, and
            // only through Game.IsControlJustPressed; LemonUI also handles the mouse and plays
            // menu sounds.
            menus.FirstOrDefault(menu => menu.Visible)?.ProcessControls();
            foreach (NativeMenu menu in menus.Where(menu => menu.Visible))
                menu.Draw();
        }
    }
}

namespace LemonUI.Elements
{
    public class ScaledTexture
    {
        readonly Sprite sprite;

        public ScaledTexture(PointF position, SizeF size, string dictionary, string texture)
        {
            sprite = new Sprite(dictionary, texture, size, position, Color.White, 0f);
        }

        public void Draw() => sprite.Draw();
    }
}

namespace LemonUI.Menus
{
    public class NativeItem
    {
        public NativeItem(string title, string description = "", string altTitle = "")
        {
            Title = title;
            Description = description;
            AltTitle = altTitle;
        }

        public event EventHandler Activated;
        public string Title { get; set; }
        public string Description { get; set; }
        public string AltTitle { get; set; }

        internal virtual void Activate(NativeMenu menu) => Activated?.Invoke(menu, EventArgs.Empty);

        internal virtual string Text => Title + (string.IsNullOrEmpty(AltTitle) ? "" : "  " + AltTitle);
    }

    public class NativeCheckboxItem : NativeItem
    {
        public NativeCheckboxItem(string title, string description, bool check) : base(title, description)
        {
            Checked = check;
        }

        public bool Checked { get; set; }

        internal override string Text => Title + (Checked ? "  [x]" : "  [ ]");
    }

    public class NativeDynamicItem<T> : NativeItem
    {
        public NativeDynamicItem(string title, T item) : base(title)
        {
            SelectedItem = item;
        }

        public T SelectedItem { get; set; }

        internal override string Text => Title + "  < " + SelectedItem + " >";
    }

    /// <summary>The item that opens a submenu, titled with the submenu's subtitle.</summary>
    public class NativeSubmenuItem : NativeItem
    {
        readonly NativeMenu submenu;

        internal NativeSubmenuItem(NativeMenu submenu) : base(submenu.Subtitle, "", ">>>")
        {
            this.submenu = submenu;
        }

        internal override void Activate(NativeMenu menu)
        {
            menu.Visible = false;
            submenu.Visible = true;
            base.Activate(menu);
        }
    }

    public class NativeMenu
    {
        readonly List<NativeItem> items = new List<NativeItem>();
        NativeMenu parent;
        bool visible;
        int index;

        public NativeMenu(string title, string subtitle)
        {
            Title = title;
            Subtitle = subtitle;
        }

        public event EventHandler Closed;
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public ScaledTexture Banner { get; set; }
        public NativeItem SelectedItem => items.Count == 0 ? null : items[index];

        /// <summary>Hiding a shown menu raises Closed.</summary>
        public bool Visible
        {
            get => visible;
            set
            {
                bool closing = visible && !value;
                visible = value;
                if (closing)
                    Closed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Add(NativeItem item) => items.Add(item);

        public NativeSubmenuItem Add(NativeMenu submenu)
        {
            var item = new NativeSubmenuItem(submenu);
            submenu.parent = this;
            Add(item);
            return item;
        }

        internal void ProcessControls()
        {
            if (Game.IsControlJustPressed(Control.FrontendUp) && items.Count > 0)
                index = (index + items.Count - 1) % items.Count;
            else if (Game.IsControlJustPressed(Control.FrontendDown) && items.Count > 0)
                index = (index + 1) % items.Count;
            else if (Game.IsControlJustPressed(Control.FrontendAccept))
                SelectedItem?.Activate(this);
            else if (Game.IsControlJustPressed(Control.FrontendCancel))
            {
                Visible = false;
                if (parent != null)
                    parent.Visible = true;
            }
        }

        /// <summary>
        /// Draws only a header line and one text line per item, 20 apart from y 100, with "&gt; "
        /// marking the selected item; unlike LemonUI, it draws no background, description or
        /// scrolling.
        /// </summary>
        internal void Draw()
        {
            Banner?.Draw();
            float y = 100f;
            Text("menu " + Title + " / " + Subtitle, y);
            for (int i = 0; i < items.Count; i++)
                Text((i == index ? "> " : "  ") + items[i].Text, y += 20f);
        }

        static void Text(string text, float y) => new TextElement(text, new PointF(10f, y), 0.35f, Color.White, GTA.UI.Font.ChaletLondon, Alignment.Center).Draw();
    }
}
