using System;
using System.Runtime.InteropServices;

namespace MSHTML
{
    /// <summary>
    /// The base of IHTMLDocument2; nothing here calls its own member.
    /// </summary>
    [ComImport, Guid("626FC520-A41E-11CF-A731-00A0C9082637"), TypeIdentifier]
    public interface IHTMLDocument
    {
    }
}
