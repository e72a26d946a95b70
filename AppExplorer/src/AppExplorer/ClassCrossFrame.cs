using System;
using MSHTML;

namespace AppExplorer
{
    public static class ClassCrossFrame
    {
        /// <summary>
        /// The document inside an iframe element, or null when the frame denies access (a page of
        /// another origin).
        /// </summary>
        public static IHTMLDocument2 GetDocFromFrame(IHTMLElement Frame)
        {
            IHTMLDocument2 Doc = null;
            try
            {
                Doc = ((IHTMLIFrameElement3)Frame).contentDocument as IHTMLDocument2;
            }
            catch (Exception X)
            {
                ClsDebug.Print("ClassCrossFrame.GetDocFromFrame.err " + X.Message);
            }
            return Doc;
        }
    }
}
