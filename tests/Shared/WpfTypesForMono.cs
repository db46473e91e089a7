// Stand-in for the WPF types (PresentationCore, PresentationFramework) that the code under test reaches under
// Mono, which has no WPF (its WindowsBase holds ICollectionView, GroupDescription and Freezable). Used by the
// DocGenerator and ServiceDocuments tests:
// - the DocGenerator's view models hold a System.Windows.Visibility in fields (DocGeneratorBaseViewModel.IsBusy,
//   ValidatedBaseViewModel.ControlVisibility), and AutoMapper's set-up reads every member of the mapped view
//   models (DocGeneratorSignatureCaptureViewModel.Signature is an InkCanvas);
// - the service document wizard's report-type page groups its report types with
//   CollectionViewSource.GetDefaultView and PropertyGroupDescription, and the pages' validators are found by
//   listing DSMServiceDocuments' types, whose windows, converter, hyperlink and behaviour derive from the WPF
//   types below (bases only); the report-type page's selection setter names the toolkit MessageBox (a
//   ContentControl) and its enums.
// On .NET Framework the real assemblies are found first and this is never used.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;

namespace System.Windows.Data
{
    public static class CollectionViewSource
    {
        public static ICollectionView GetDefaultView(object source) => new ListCollectionView((IEnumerable)source);

        private class ListCollectionView : ICollectionView
        {
            private readonly IEnumerable _source;

            public ListCollectionView(IEnumerable source)
            {
                _source = source;
            }

            public CultureInfo Culture { get; set; }
            public IEnumerable SourceCollection => _source;
            public Predicate<object> Filter { get; set; }
            public bool CanFilter => false;
            public SortDescriptionCollection SortDescriptions { get; } = new SortDescriptionCollection();
            public bool CanSort => false;
            public bool CanGroup => true;
            public ObservableCollection<GroupDescription> GroupDescriptions { get; } = new ObservableCollection<GroupDescription>();
            public ReadOnlyObservableCollection<object> Groups => null;
            public bool IsEmpty => !_source.GetEnumerator().MoveNext();
            public object CurrentItem => null;
            public int CurrentPosition => -1;
            public bool IsCurrentAfterLast => false;
            public bool IsCurrentBeforeFirst => true;
            public event NotifyCollectionChangedEventHandler CollectionChanged { add { } remove { } }
            public event CurrentChangingEventHandler CurrentChanging { add { } remove { } }
            public event EventHandler CurrentChanged { add { } remove { } }
            public bool Contains(object item) => false;
            public void Refresh() { }
            public IDisposable DeferRefresh() => null;
            public bool MoveCurrentToFirst() => false;
            public bool MoveCurrentToLast() => false;
            public bool MoveCurrentToNext() => false;
            public bool MoveCurrentToPrevious() => false;
            public bool MoveCurrentTo(object item) => false;
            public bool MoveCurrentToPosition(int position) => false;
            public IEnumerator GetEnumerator() => _source.GetEnumerator();
        }
    }

    public class PropertyGroupDescription : GroupDescription
    {
        public PropertyGroupDescription(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }

        public override object GroupNameFromItem(object item, int level, CultureInfo culture) => null;
    }
}

namespace System.Windows
{
    public class Window
    {
    }

    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace System.Windows.Documents
{
    public class Hyperlink
    {
    }
}

namespace System.Windows.Controls
{
    public class ScrollViewer
    {
    }

    public class ListBox
    {
    }

    public class ContentControl
    {
    }
}

namespace System.Windows.Media.Animation
{
    public abstract class Animatable : Freezable
    {
    }
}

namespace System.Windows
{
    public enum Visibility
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}

namespace System.Windows.Media
{
    public abstract class Brush
    {
    }
}

namespace System.Windows.Ink
{
    public class StrokeCollection : Collection<object>
    {
    }
}

namespace System.Windows.Controls
{
    public class InkCanvas
    {
        public System.Windows.Ink.StrokeCollection Strokes { get; set; } = new System.Windows.Ink.StrokeCollection();
    }
}

namespace Tests.Shared
{
    internal static class WpfTypesForMono
    {
        private static bool _installed;

        /// <summary>
        /// Answers Mono's search for PresentationFramework and PresentationCore with this assembly. Must run before a method
        /// naming a type that holds WPF types is compiled.
        /// </summary>
        public static void Install()
        {
            if (_installed)
                return;
            _installed = true;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                e.Name.StartsWith("PresentationFramework,", StringComparison.Ordinal) || e.Name.StartsWith("PresentationCore,", StringComparison.Ordinal)
                    ? typeof(WpfTypesForMono).Assembly
                    : null;
        }
    }
}
