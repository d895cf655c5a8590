/*
 * Presents a form status as a process status by forwarding every status property, equality and
 * disposal to the wrapped form status. It adds the form judged most significant for the process,
 * which may be absent. Nothing is copied: each read goes to the wrapped status, so it always
 * reflects that status's current values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Business.Contract.Model.Form;
using Business.Contract.Model.Form.FormStatus;
using Business.Contract.Model.Process;
using Common.Extension;

namespace Business.Model.Entity.Process
{
	/// <summary>
	/// The base implementation of a process virtual status
	/// </summary>
	internal partial class ProcessVirtualStatus : IProcessVirtualStatus
	{
		/// <summary>
		/// Returned as SignificantForm; it defaults to null when the constructor gets no form.
		/// </summary>
		private readonly IForm _mostSignificantForm;

		/// <summary>
		/// Constructor
		/// </summary>
		public ProcessVirtualStatus(IFormStatus formStatus, IForm mostSignificantForm = default)
		{
			// Checked first because every forwarding member reads the wrapped status, so a null
			// here would otherwise surface later on any property read.
			formStatus.AssertNotNull(nameof(formStatus));

			// Disposing this object also disposes this status when it is disposable.
			_formStatus = formStatus;
			_mostSignificantForm = mostSignificantForm;
		}

		/// <inheritdoc />
		public Boolean ConditionalEditing =>
			_formStatus.ConditionalEditing;

		/// <inheritdoc />
		public Boolean IsDraft => 
			_formStatus.IsDraft;

		/// <inheritdoc />
		public Boolean IsInitial =>
			_formStatus.IsInitial;

		/// <inheritdoc />
		public Boolean IsPassed =>
			_formStatus.IsPassed;

		/// <inheritdoc />
		public Boolean IsTerminal =>
			_formStatus.IsTerminal;

		/// <inheritdoc />
		public Color Color =>
			_formStatus.Color;

		/// <inheritdoc />
		public DateTimeOffset CreatedDate =>
			_formStatus.CreatedDate;

		/// <inheritdoc />
		public DateTimeOffset ReceivedDate =>
			_formStatus.ReceivedDate;

		/// <inheritdoc />
		public Int32 Sort =>
			_formStatus.Sort;

		/// <inheritdoc />
		public IReadOnlyCollection<String> EditableFormFieldTags =>
			_formStatus.EditableFormFieldTags;

		/// <inheritdoc />
		public IReadOnlyCollection<String> Tags =>
			_formStatus.Tags;

		/// <inheritdoc />
		public String Title =>
			_formStatus.Title;

		/// <inheritdoc />
		public String Id =>
			_formStatus.Id;

		/// <inheritdoc />
		public IForm SignificantForm =>
			_mostSignificantForm;
		
		/// <inheritdoc />
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <inheritdoc />
		public void Dispose() =>
			(_formStatus as IDisposable)?.Dispose();

		/// <inheritdoc />
		public Boolean Equals(IFormStatus other) =>
			_formStatus.Equals(other);
	}
}
