using System;
using System.Collections.Generic;
using ADT = At2Tools.min.Data;

namespace TelneVia.Ens16xDashboard.Services.Interfaces
{
    using TelneVia.Devices.Ens16x;

    /// <summary>
    /// Holds one series buffer per measured quantity and raises DataBuffersChanged when that set
    /// changes.
    /// </summary>
    public interface IDataCacheService
    {
        #region Actions

        event EventHandler DataBuffersChanged;

        #endregion

        #region Service

        uint BufferSize { get; }

        /// <summary>
        /// Gets the data cache buffers.
        /// </summary>
        /// <returns><see cref="IList{T}"/>.</returns>
        IList<ADT.SeriesBuffer<double>> GetDataCacheBuffers();

        /// <summary>
        /// Initialize data buffers with the device interface
        /// </summary>
        void InitializeDataBuffers(ENS160 deviceInterface);

        /// <summary>
        /// Clear data buffers
        /// </summary>
        void ClearDataBuffers();

        /// <summary>
        /// Pauses capturing on all buffers.
        /// </summary>
        void PauseCapturingAll();

        /// <summary>
        /// (Re-)Starts capturing of all data buffers.
        /// </summary>
        void StartCapturingAll();

        /// <summary>
        /// Stops capturing of all data buffers.
        /// </summary>
        void StopCapturingAll();

        #endregion
    }
}
