/*
 * Declares the readonly dependencies of ProcessService. These are id generators for processes and
 * process controllers, a remover for RealmProcess, and created, updated and deleted listeners for
 * IProcess. It also holds created-only listeners for forms, form status histories and form field
 * histories, plus converters for process, form, location and drawing types and three internal form
 * services. Every field is readonly, so it can be assigned only during construction and keeps that
 * instance for the service's lifetime.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Drawing;
using Business.Contract.Model.Form.Field;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Location;
using Business.Contract.Model.Process;
using Business.Contract.Service.Process;
using Business.Service.Form;
using Business.Provider;
using Business.Service.ErrorTracking;
using Business.Model.EntityConverter;
using Business.Contract.Manager;
using Common.Extension;
using Business.Extension;
using Data.RealmDatabase.Model.Form;
using Data.RealmDatabase.Model.Form.FormStatus;
using Data.RealmDatabase.Model.Process;
using Data.RealmDatabase.Model.Drawing;
using Data.RealmDatabase.Model.Location;
using Data.RealmDatabase.Model.Form.Field;
using System.Drawing;
using Business.Model;
using Business.Contract.Model.Category;
namespace Business.Service.Process
{
  internal partial class ProcessService
  {
        /// <summary>
        /// Two id generators are held, one typed for IProcess and one for IProcessController at
        /// 222.
        /// </summary>
        private readonly IEntityIdGenerator<IProcess> _processIdGenerator;
        private readonly IEntityConverter<RealmProcess, IProcess> _processEntityConverter;
        /// <summary>
        /// The listener types are written fully qualified because this file has no using for
        /// EntitySynchronizer.Contract.Listener.
        /// </summary>
        private readonly EntitySynchronizer.Contract.Listener.IEntityCreatedListener<IProcess> _processEntityCreatedListener;
        /// <summary>
        /// Also fully qualified, since Data.RealmDatabase.Remover is not imported here.
        /// </summary>
        private readonly Data.RealmDatabase.Remover.IRealmObjectRemover<RealmProcess> _realmProcessRemover;
        private readonly EntitySynchronizer.Contract.Listener.IEntityDeletedListener<IProcess> _processEntityDeletedListener;
        private readonly EntitySynchronizer.Contract.Listener.IEntityUpdatedListener<IProcess> _processEntityUpdatedListener;
        private readonly IEntityIdGenerator<IProcessController> _processControllerIdGenerator;
        /// <summary>
        /// Form-related entities have only created listeners here, with no updated or deleted
        /// listener for them.
        /// </summary>
        private readonly EntitySynchronizer.Contract.Listener.IEntityCreatedListener<IForm> _formEntityCreatedListener;
        private readonly EntitySynchronizer.Contract.Listener.IEntityCreatedListener<IFormStatusHistory> _formStatusHistoryEntityCreatedListener;
        private readonly EntitySynchronizer.Contract.Listener.IEntityCreatedListener<IFormFieldHistory> _formFieldHistoryEntityCreatedListener;
        /// <summary>
        /// Profile and template types have converters but no listeners in this class.
        /// </summary>
        private readonly IEntityConverter<RealmProcessProfile, IProcessProfile> _processProfileEntityConverter;
        private readonly IEntityConverter<RealmProcessTemplate, IProcessTemplate> _processTemplateEntityConverter;
        private readonly IEntityConverter<RealmForm, IForm> _formEntityConverter;
        private readonly IEntityConverter<RealmFormTemplate, IFormTemplate> _formTemplateEntityConverter;
        private readonly IEntityConverter<RealmFormStatus, IFormStatus> _formStatusEntityConverter;
        private readonly IEntityConverter<RealmFormStatusHistory, IFormStatusHistory> _formStatusHistoryEntityConverter;
        private readonly IEntityConverter<RealmFormFieldHistory, IFormFieldHistory> _formFieldHistoryEntityConverter;
        /// <summary>
        /// These three are internal form service interfaces from Business.Service.Form, covering
        /// forms, form statuses and form fields.
        /// </summary>
        private readonly IFormServiceInternal _formServiceInternal;
        private readonly IFormStatusServiceInternal _formStatusServiceInternal;
        private readonly IFormFieldServiceInternal _formFieldServiceInternal;
        /// <summary>
        /// The location and drawing converters are the same Realm-to-contract types the location
        /// and drawing services hold.
        /// </summary>
        private readonly IEntityConverter<RealmLocation, ILocation> _locationEntityConverter;
        private readonly IEntityConverter<RealmDrawing, IDrawing> _drawingEntityConverter;

  }
}
