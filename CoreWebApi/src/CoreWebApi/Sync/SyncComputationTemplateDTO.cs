/*
 * Carries one computation template for sync, with its spreadsheet text, input and output cell
 * attributes, linked preset ids and the ISyncedEntity timestamps. MessagePack writes it as a map
 * keyed by property name.
 */
using CoreWebApi.Models.Interface;
using MessagePack;
using System;
using System.Collections.Generic;

namespace CoreWebApi.Sync
{
    [MessagePackObject(true)]
    public class SyncComputationTemplateDTO : ISyncedEntity
    {
        public DateTime CreatedDate { get; set; }
        public DateTime ReceivedDate { get; set; }
        public DateTime SyncedDate { get; set; }
        public string Id { get; set; } = string.Empty;
        public string TemplateId { get; set; } = string.Empty;
        public string Spreadsheet { get; set; } = string.Empty;
        public string ItemType { get; set; } = string.Empty;
        /// <summary>
        /// Inputs and Outputs use the same cell attribute DTO type and start as empty lists, so a
        /// new instance has no null collections.
        /// </summary>
        public List<SyncComputationCellAttributeDTO> Inputs { get; set; } = new List<SyncComputationCellAttributeDTO>();
        public List<SyncComputationCellAttributeDTO> Outputs { get; set; } = new List<SyncComputationCellAttributeDTO>();
        public List<string> PresetIds { get; set; } = new List<string>();
    }
}
