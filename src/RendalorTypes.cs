/*
 * Shared delegate and enum types for the visualization namespace, with compiler warning 1591 for
 * missing XML doc comments muted around them.
 */
#pragma warning disable 1591
using System;
namespace Quabetro.Visualization
{
    public delegate void RendalorTreeViewModelIsCheckEventHandler(
        RendalorTreeViewModelIsCheckEventArgs e);

    public enum Location
    {
        Left,
        Center,
        Right
    }

    public enum RendalorMessageBoxButtons
    {
        YesNo,
        YesNoCancel,
        OKCancel,
        OKClose,
        OK,
        Close
    }

    public enum RendalorMessageBoxResult
    {
        Cancel,
        Close,
        Yes,
        No,
        Ok
    }

    public enum RendalorMessageBoxImage
    {
        Error,
        OK,
        Alert,
        Question,
        Default
    }


    /// <summary>
    /// Each member is a separate bit, so values combine: Key | Value gives 0x5.
    /// </summary>
    [Flags()]
    public enum RegChangeNotifyFilter
    {
        Key = 0x00000001,
        Attribute = 0x00000002,
        Value = 0x00000004,
        Security = 0x00000008
    }
}
#pragma warning restore 1591
