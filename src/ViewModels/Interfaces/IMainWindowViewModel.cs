/*
 * Declares what a main-window view model must expose: graph display switches, buffered series
 * data, the selectable ENS160 operating modes, and commands for resetting the dashboard, managing
 * the data-storage folder, opening the firmware window and viewing trims.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using TelneVia.Common.Commands;
using TelneVia.Ens16xDashboard.Models;
using At2Tools.min.Data;
using TelneVia.Devices.Ens16x;


#endregion

namespace TelneVia.Ens16xDashboard.ViewModels.Interfaces
{
#region IMainWindowViewModel

  public interface IMainWindowViewModel
  {
    #region Events

    event EventHandler DashboardReset;

    #endregion

    #region Properties

    /// <summary>
    /// Has a setter, so the active navigation context can be switched through this interface.
    /// </summary>
    NavigationContext ActiveContext { get; set; }

    String Title { get; }

    Boolean UseLogScaleForResistanceGraphs { get; set; }

    Boolean EnableGraphMouseTracking { get; set; }

    Boolean EnableGraphAutoFit { get; set; }

    IList<SeriesBuffer<Double>> DataCacheBuffers { get; }

    ICollection<ENS160.OperatingMode> AvailableOpModes { get; }

    #endregion

    #region Commands

    /// <summary>
    /// Unlike the other commands here except the folder-change one, it needs a Boolean argument
    /// when executed.
    /// </summary>
    DelegateCommand<Boolean> ResetDashboardCommand { get; }

    /// <summary>
    /// Takes a current file path as a String parameter, which picks the dialog's start folder,
    /// unlike the other folder commands, which take none.
    /// </summary>
    DelegateCommand<String> ChangeStoreDataFolderCommand { get; }

    DelegateCommand OpenFirmwareWindowCommand { get; }

    DelegateCommand OpenStoreDataFolderCommand { get; }

    DelegateCommand SetDefaultStoreDataFolderCommand { get; }

    DelegateCommand ViewTrimsCommand { get; }

    #endregion
  }

#endregion
}
