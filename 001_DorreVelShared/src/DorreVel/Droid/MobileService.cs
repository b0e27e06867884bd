using System;
using System.IO;
using DorreVel.Shared.Services.Mobile;

namespace DorreVel.Droid
{
    /// <summary>
    /// The device's mobile event log, kept in the app's personal folder.
    /// </summary>
    class MobileService : AMobileService
    {
        protected override string _DatabasePath(string filename)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), filename);
        }
    }
}
