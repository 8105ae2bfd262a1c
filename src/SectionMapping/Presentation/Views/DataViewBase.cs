using System.Drawing;
using System.Windows.Forms;
using RevitApiDLL.SectionMapping.Interfaces;

namespace RevitApiDLL.SectionMapping.Presentation.Views
{
    /// <summary>
    /// Base of the detailed views: a column of "caption: value" rows and, below them, the views of the nested data
    /// (made by the <see cref="IViewFactory"/>).
    /// </summary>
    public abstract class DataViewBase<TData> : UserControl, IDataView<TData>
        where TData : class
    {
        private readonly IViewFactory _viewFactory;
        private readonly TableLayoutPanel _layout;

        protected DataViewBase(IViewFactory viewFactory)
        {
            _viewFactory = viewFactory;
            _layout = new TableLayoutPanel
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = 2
            };
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            AutoScroll = true;
            BackColor = Color.White;
            Controls.Add(_layout);
        }

        public UserControl UserControl => this;

        public abstract void Display(TData data);

        /// <summary>Adds a bold line spanning both columns.</summary>
        protected void AddTitle(string title)
        {
            var label = new Label { Text = title, AutoSize = true, Font = new Font(Font, FontStyle.Bold), Padding = new Padding(0, 5, 0, 2) };
            _layout.Controls.Add(label, 0, _layout.RowCount++);
            _layout.SetColumnSpan(label, 2);
        }

        /// <summary>Adds a "caption: value" line.</summary>
        protected void AddRow(string caption, string value)
        {
            int row = _layout.RowCount++;
            _layout.Controls.Add(new Label { Text = caption + ":", AutoSize = true }, 0, row);
            _layout.Controls.Add(new Label { Text = value, AutoSize = true }, 1, row);
        }

        /// <summary>Adds the view displaying <paramref name="data"/>, under an optional title.</summary>
        protected void AddView(string title, object data)
        {
            if (title != null)
                AddTitle(title);

            var view = _viewFactory.CreateViewDisplayingData(data);
            view.Dock = DockStyle.Fill;
            _layout.Controls.Add(view, 0, _layout.RowCount++);
            _layout.SetColumnSpan(view, 2);
        }
    }
}
