/*
 * Holds one support configuration entity, built on BaseEntity, with typed provider-specific
 * settings, a creation date and a provider. Each setter compares the new value with the current
 * one and raises a property-changed notification only when they differ, so assigning an equal
 * value is silent.
 */
using System;
using Business.Contract.Model.Support;
using Business.Contract.Model.Support.Configuration;
using Business.Model.Entity;

namespace Business.Implementation.Service.Support
{
    internal class SupportConfiguration<TConfiguration> : BaseEntity, ISupportConfiguration<TConfiguration>
    {
        /// <summary>
        /// The explicit interface member exposes the inherited Id, which is the id passed to the
        /// constructor.
        /// </summary>
        string ISupportConfiguration.Id => Id;

        private TConfiguration  configuration;
        private DateTime        createdDate;
        private SupportProvider provider;

        public SupportConfiguration(string id) : base(id)
        {
        }

        /// <inheritdoc />
        public TConfiguration Configuration
        {
            get => configuration;
            set
            {
                // Static object.Equals tolerates null on either side; for a TConfiguration that
                // does not override Equals, a new instance with the same content still counts as a
                // change.
                if (Equals(configuration, value))
                {
                    return;
                }

                configuration = value;
                RaisePropertyChanged(nameof(Configuration));
            }
        }
        
        /// <inheritdoc />
        public DateTime CreatedDate
        {
            get => createdDate;
            set
            {
                // DateTime equality compares ticks only, so a value that differs solely in Kind is
                // treated as unchanged and raises nothing.
                if (DateTime.Equals(createdDate, value))
                {
                    return;
                }

                createdDate = value;
                RaisePropertyChanged(nameof(CreatedDate));
            }
        }

        /// <inheritdoc />
        public SupportProvider Provider
        {
            get => provider;
            set
            {
                if (provider == value)
                {
                    return;
                }

                provider = value;
                RaisePropertyChanged(nameof(Provider));
            }
        }
    }
}
