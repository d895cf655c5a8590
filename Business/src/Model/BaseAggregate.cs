/*
 * Wraps a root entity as an aggregate whose Id is the root's Id, and gives subclasses two helpers:
 * a property setter that raises PropertyChanged only on a real change, and a CompositeDisposable
 * for collecting subscriptions. Dispose, whether called directly or from the finalizer, disposes
 * that composite once and then drops it.
 */
using System.Collections.Generic;
using Business.Contract.Model;
using Business.Contract.Service;
using Common.Contract.Logger;
using EntitySynchronizer.Contract.Entity;
using PropertyChanged;
using Realms;
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace Business.Model
{
	internal class BaseAggregate<T> : IAggregate<T>, IDisposable, INotifyPropertyChanged where T : Business.Contract.Model.IEntity
	{
		/// <summary>
		/// Becomes null after disposal, so Disposables returns null from then on.
		/// </summary>
		private CompositeDisposable _disposables;
		private bool _disposedValue;

		public BaseAggregate(T rootEntity)
		{
			RootEntity = rootEntity;
			_disposables = new CompositeDisposable();
		}

		public T RootEntity { get; }

		/// <summary>
		/// An aggregate is known by the id of its root entity.
		/// </summary>
		public string Id => RootEntity.Id;

		protected CompositeDisposable Disposables => _disposables;

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Sets the field and raises PropertyChanged when the value changes.
		/// </summary>
		protected void PublicSetProperty<TValue>(ref TValue field, TValue value, string propertyName)
		{
			// Uses the type's default equality, so assigning an equal value (for example the same
			// string again) leaves the field alone and raises no event.
			if (EqualityComparer<TValue>.Default.Equals(field, value)) return;
			field = value;
			OnPropertyChanged(propertyName);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Guards against a second call, so later Dispose calls and the finalizer do nothing.
			// The disposing flag is not checked, so the finalizer path also disposes the
			// composite.
			if (!_disposedValue)
			{
				_disposables?.Dispose();
				_disposables?.Clear();
				_disposables = null;

				_disposedValue = true;
			}
		}

		~BaseAggregate()
		{
			Dispose(false);
		}
		public void Dispose()
		{
			Dispose(true);
			// The object is already cleaned up, so the finalizer is no longer needed.
			GC.SuppressFinalize(this);
		}
	}
}
