/*
 * Declares a single string-returning query that every implementer must supply.
 */
using ManagedWinapi.Accessibility;
using System.Windows.Forms;
using System.Windows.Automation;
using ManagedWinapi.Windows;
using ManagedWinapi;

namespace UITools
{
    public interface ImyEvents
    {
        string GetInfo();
    }
}
