/*
 * Declares what an update-firmware window view model exposes: a busy flag, the chosen firmware
 * file, the ENS160 download task, an update command and a completion event.
 */
#region Using Directives

using System;
using TelneVia.Common.Commands;
using TelneVia.Devices.Ens16x;

#endregion

namespace TelneVia.Ens16xDashboard.ViewModels.Interfaces
{
#region IUpdateFirmwareWindowViewModel

  public interface IUpdateFirmwareWindowViewModel
  {
    #region Events

    event EventHandler UpdateCompleted;

    #endregion

    #region Properties 

    Boolean IsBusy { get; set; }

    String CurrentFile { get; set; }

    ENS160.DownloadFirmwareTask DownloadTask { get; set; }

    #endregion

    #region Commands

    DelegateCommand UpdateFirmwareCommand { get; }    

    #endregion
  }

#endregion
}
