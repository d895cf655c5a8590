using Business.Contract.Model.ComputedField;
using Business.Contract.Model.Preset;
using EntitySynchronizer.Contract.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using Common.Contract;
using ItemType = Business.Contract.Model.ItemType;

namespace Business.Model.Entity.IsComputedField
{
    /// <summary>
    /// A calculation template that pairs a spreadsheet with the cells it reads and writes. The
    /// spreadsheet is loaded lazily.
    /// </summary>
    internal class ComputationTemplate : BaseEntity, IComputationTemplate, EntitySynchronizer.Contract.Entity.ISynchronizableEntity<IComputationTemplate>
    {
        private DateTimeOffset _createdDate;
        private DateTimeOffset _receivedDate;
        private ItemType _itemType;
        private string _itemTemplateId;
        /// <summary>
        /// Keeping a Lazy delays loading the spreadsheet stream until Spreadsheet is first read.
        /// </summary>
        private Lazy<Stream> _lazySpreadsheet;
        private IReadOnlyList<IComputationCellAttribute> _inputs;
        private IReadOnlyList<IComputationCellAttribute> _outputs;
        private IReadOnlyList<ISpreadsheetPreset> _spreadsheetPresets;

        public ComputationTemplate(string id) : base(id)
        {
        }

        /// <summary>
        /// The date the computation template was created.
        /// </summary>
        public DateTimeOffset CreatedDate
        {
            get => _createdDate;
            set
            {
                if (DateTimeOffset.Equals(_createdDate, value))
                    return;

                _createdDate = value;
                RaisePropertyChanged(nameof(CreatedDate));
            }
        }

        /// <summary>
        /// The date the computation template was received locally.
        /// </summary>
        public DateTimeOffset ReceivedDate
        {
            get => _receivedDate;
            set
            {
                if (DateTimeOffset.Equals(_receivedDate, value))
                    return;

                _receivedDate = value;
                RaisePropertyChanged(nameof(ReceivedDate));
            }
        }

        /// <summary>
        /// The item type that this template is for.
        /// </summary>
        public ItemType ItemType
        {
            get => _itemType;
            set
            {
                if (_itemType == value)
                    return;

                _itemType = value;
                RaisePropertyChanged(nameof(ItemType));
            }
        }

        /// <summary>
        /// The item template that this computation head for.
        /// </summary>
        public string ItemTemplateId
        {
            get => _itemTemplateId;
            set
            {
                if (string.Equals(_itemTemplateId, value, StringComparison.Ordinal))
                    return;

                _itemTemplateId = value;
                RaisePropertyChanged(nameof(ItemTemplateId));
            }
        }

        /// <summary>
        /// A lazy load of the bytes of the Microsoft Spreadsheet with all cell formats and formulas setup to compute this template.
        /// </summary>
        public Lazy<Stream> LazySpreadsheet
        {
            get => _lazySpreadsheet;
            set
            {
                // Compared by reference, so assigning any new Lazy instance counts as a change
                // even if it would produce the same stream.
                if (Equals(_lazySpreadsheet, value))
                    return;

                _lazySpreadsheet = value;
                // Spreadsheet is derived from LazySpreadsheet, so its listeners are notified
                // first.
                RaisePropertyChanged(nameof(Spreadsheet));
                RaisePropertyChanged(nameof(LazySpreadsheet));
            }
        }

        /// <summary>
        /// The bytes of the Microsoft Spreadsheet with all cell formats and formulas setup to compute this template.
        /// </summary>
        public Stream Spreadsheet => LazySpreadsheet.Value;

        /// <summary>
        /// The cells in the <see cref="Spreadsheet"/> that have inputs that can be modified.
        /// </summary>
        public IReadOnlyList<IComputationCellAttribute> Inputs
        {
            get => _inputs;
            set
            {
                // Compared by reference, as with the other collection properties.
                if (Equals(_inputs, value))
                    return;

                _inputs = value;
                RaisePropertyChanged(nameof(Inputs));
            }
        }

        /// <summary>
        /// The cells in the <see cref="Spreadsheet"/> that have outputs.
        /// </summary>
        public IReadOnlyList<IComputationCellAttribute> Outputs
        {
            get => _outputs;
            set
            {
                if (Equals(_outputs, value))
                    return;

                _outputs = value;
                RaisePropertyChanged(nameof(Outputs));
            }
        }

        /// <summary>
        /// Presets that the computation has to control diplayed <see cref="Inputs"/>.
        /// </summary>
        public IReadOnlyList<ISpreadsheetPreset> SpreadsheetPresets
        {
            get => _spreadsheetPresets;
            set
            {
                if (Equals(_spreadsheetPresets, value))
                    return;

                _spreadsheetPresets = value;
                RaisePropertyChanged(nameof(SpreadsheetPresets));
            }
        }

        public void UpdateFrom(IComputationTemplate entity)
        {
            CreatedDate = entity.CreatedDate;
            ReceivedDate = entity.ReceivedDate;
            ItemType = entity.ItemType;
            ItemTemplateId = entity.ItemTemplateId;
            // The source's Spreadsheet is read only when this entity's Spreadsheet is first
            // accessed, which keeps the source entity alive until then. Since a new Lazy is
            // created on every call, each UpdateFrom raises Spreadsheet notifications even when
            // nothing changed.
            LazySpreadsheet = new Lazy<Stream>(() => entity.Spreadsheet);
            // The lists are shared with the source rather than copied.
            Inputs = entity.Inputs;
            Outputs = entity.Outputs;
            SpreadsheetPresets = entity.SpreadsheetPresets;
        }

        string IEntity.Id => Id;
    }
}
