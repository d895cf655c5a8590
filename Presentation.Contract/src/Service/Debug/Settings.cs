/*
 * Debug option types: head-up display toggles for CPU and memory, a log recording level and buffer
 * size, and one captured log record.
 */
using System;
using Common.Contract.Logger;

namespace Presentation.Contract.Service.Debug
{
    public struct Settings
    {
        public bool ShowCPUUsageInHeadUpDisplay { get; set; }
        public bool ShowMemoryUsageInHeadUpDisplay { get; set; }
    }

    public struct RecordingConfiguration
    {
        public LogLevel LogLevel { get; set; }

        public uint BufferSize { get; set; }
    }

    public struct LogRecord
    {
        public LogLevel Level { get; set; }

        public DateTime Timestamp { get; set; }

        public string Log { get; set; }
    }
}
