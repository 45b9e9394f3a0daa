/*
 * Plain data holder with four settable string properties and no logic; each property stays null
 * until assigned.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;
using System.Net.Http;

namespace PririTia.elvaVo
{
    internal class ConnectorEntry
    {
        internal string Key { get; set; }
        internal string Name { get; set; }
        internal string Type { get; set; }
        internal string Value { get; set; }
    }
}
