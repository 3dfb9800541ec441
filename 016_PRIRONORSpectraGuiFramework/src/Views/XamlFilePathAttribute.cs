using System;

namespace PRIRONOR.Spectra.GuiFramework.Views
{
    /// <summary>
    /// Names the XAML file, relative to the user interface folder, that the renderer loads for a
    /// view class. Several view classes may name the same file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; private set; }
    }
}
