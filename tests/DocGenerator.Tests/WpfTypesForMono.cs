// Stand-in for the few WPF types (PresentationCore, PresentationFramework) that the DocGenerator's
// view models carry in fields and member signatures, so that Mono (which has no WPF) can load them:
// the DocGeneratorBaseViewModel.IsBusy and ValidatedBaseViewModel.ControlVisibility fields are a
// System.Windows.Visibility, and AutoMapper's set-up reads every member of the mapped view models
// (DocGeneratorSignatureCaptureViewModel.Signature is an InkCanvas). On .NET Framework the real
// assemblies are found first and this is never used.
using System;
using System.Collections.ObjectModel;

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

namespace DocGenerator.Tests
{
    internal static class WpfTypesForMono
    {
        private static bool _installed;

        /// <summary>
        /// Answers Mono's search for PresentationCore/PresentationFramework with this assembly.
        /// Must run before a method naming a view model is compiled.
        /// </summary>
        public static void Install()
        {
            if (_installed)
                return;
            _installed = true;
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                e.Name.StartsWith("PresentationCore,", StringComparison.Ordinal) || e.Name.StartsWith("PresentationFramework,", StringComparison.Ordinal)
                    ? typeof(WpfTypesForMono).Assembly
                    : null;
        }
    }
}
