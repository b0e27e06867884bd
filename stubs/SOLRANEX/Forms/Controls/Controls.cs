// Replaces the maker's framework (SOLRANEX.Forms): thin Xamarin.Forms controls. ExImage runs its
// command on a tap, ExListView shows EmptyContent when it has no items and a spinner while loading,
// LoadingView lays a spinner over its content while loading.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace SOLRANEX.Forms.Controls
{
	public class ExLabel : Label
	{
	}

	public class ExEntry : Entry
	{
	}

	public class ExImage : Image
	{
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ExImage));

		public ExImage()
		{
			var tap = new TapGestureRecognizer();
			tap.Tapped += (sender, e) => SendTapped();
			GestureRecognizers.Add(tap);
		}

		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		public object CommandParameter { get; set; }

		/// <summary>
		/// What a tap does: runs Command with CommandParameter when it can execute.
		/// </summary>
		public void SendTapped()
		{
			if (Command != null && Command.CanExecute(CommandParameter))
				Command.Execute(CommandParameter);
		}
	}

	public class ExListView : ListView
	{
		public static readonly BindableProperty EmptyContentProperty = BindableProperty.Create(nameof(EmptyContent), typeof(View), typeof(ExListView),
			propertyChanged: (bindable, oldValue, newValue) => ((ExListView)bindable).UpdateFooter());

		public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(ExListView), false,
			propertyChanged: (bindable, oldValue, newValue) => ((ExListView)bindable).UpdateFooter());

		private readonly ActivityIndicator _Indicator = new ActivityIndicator { IsRunning = true };

		public ExListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
		{
		}

		public View EmptyContent
		{
			get => (View)GetValue(EmptyContentProperty);
			set => SetValue(EmptyContentProperty, value);
		}

		public bool IsLoading
		{
			get => (bool)GetValue(IsLoadingProperty);
			set => SetValue(IsLoadingProperty, value);
		}

		public Color LoadingIndicatorColor
		{
			get => _Indicator.Color;
			set => _Indicator.Color = value;
		}

		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			if (propertyName == ItemsSourceProperty.PropertyName)
			{
				if (ItemsSource is INotifyCollectionChanged items)
					items.CollectionChanged += OnItemsChanged;
				UpdateFooter();
			}
		}

		protected override void OnPropertyChanging(string propertyName = null)
		{
			if (propertyName == ItemsSourceProperty.PropertyName && ItemsSource is INotifyCollectionChanged items)
				items.CollectionChanged -= OnItemsChanged;
			base.OnPropertyChanging(propertyName);
		}

		private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => UpdateFooter();

		private void UpdateFooter()
		{
			var empty = !(ItemsSource is IEnumerable items) || !items.GetEnumerator().MoveNext();
			Footer = IsLoading ? _Indicator : empty ? EmptyContent : null;
		}
	}

	public class LoadingView : ContentView
	{
		public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(LoadingView), false);
		public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(LoadingView), Color.Default);
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(LoadingView));

		public LoadingView()
		{
			ControlTemplate = new ControlTemplate(() =>
			{
				var indicator = new ActivityIndicator { IsRunning = true };
				indicator.SetBinding(ActivityIndicator.ColorProperty, new TemplateBinding(nameof(Color)));
				var label = new Label { HorizontalTextAlignment = TextAlignment.Center };
				label.SetBinding(Label.TextProperty, new TemplateBinding(nameof(Text)));
				var cover = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { indicator, label } };
				cover.SetBinding(IsVisibleProperty, new TemplateBinding(nameof(IsLoading)));
				return new Grid { Children = { new ContentPresenter(), cover } };
			});
		}

		public LoadingView(View content) : this()
		{
			Content = content;
		}

		public bool IsLoading
		{
			get => (bool)GetValue(IsLoadingProperty);
			set => SetValue(IsLoadingProperty, value);
		}

		public Color Color
		{
			get => (Color)GetValue(ColorProperty);
			set => SetValue(ColorProperty, value);
		}

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}
	}
}

namespace SOLRANEX.Forms.Controls.Buttons
{
	public class ExButton : Button
	{
		/// <summary>
		/// The call-to-action name of the button, e.g. for analytics.
		/// </summary>
		public string CTA { get; set; }
	}
}

namespace SOLRANEX.Forms.Controls.Cells
{
	public class ExViewCell : ViewCell
	{
		/// <summary>
		/// Lets a subclass bind by path without writing this.
		/// </summary>
		public void SetBinding(BindableProperty targetProperty, string path)
		{
			base.SetBinding(targetProperty, new Binding(path));
		}
	}
}
