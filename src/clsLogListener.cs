/*
 * Prints each log message from the library to the console, prefixed with its level.
 */
using System;
using morpho.mbop.api;

namespace MorphoFPLib
{
    public class clsLogListener : LogListener
    {
        public void ShowMessage(morpho.mbop.api.LogLevel i__MessageLevel, string i__Message)
        {
            Console.WriteLine("MESSAGE_LEVEL : " + i__MessageLevel + "\tMESSAGE : " + i__Message);
        }
    }
}
