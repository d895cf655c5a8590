/*
 * Binds a stream of local navigation components to navigation page managers: each emitted
 * component gets a new NavigationPageLocalNavigationComponentManager built with the shared
 * delegate. Disposing the returned object ends both the subscription and the current manager.
 */
using System;
using Common.Extension;
using Presentation.ViewModel.Common.LocalNavigation;
using TalreRen.Forms.Manager;
using System.Reactive.Disposables;
using DisposableMixins = System.Reactive.Disposables.DisposableMixins;
using SerialDisposable = System.Reactive.Disposables.SerialDisposable;

namespace TalreRen.Forms.Extensions
{
	public static class ILocalNavigationComponentExtensions
	{
		public static IDisposable BindToLocationNavigationContentView(this IObservable<ILocalNavigationComponent> localNavigationComponentObservable, INavigationPageLocalNavigationComponentManagerDelegate managerDelegate)
		{
			localNavigationComponentObservable.AssertNotNull(nameof(localNavigationComponentObservable));
			managerDelegate.AssertNotNull(nameof(managerDelegate));
			var disposable = new CompositeDisposable();
			// SerialDisposable keeps one manager at a time. Assigning a new manager disposes the
			// previous one, so only the latest component stays bound.
			var serialDisposables = new SerialDisposable().DisposeWith(disposable);
			localNavigationComponentObservable.Subscribe(c =>
			{
				serialDisposables.Disposable = new NavigationPageLocalNavigationComponentManager(c, managerDelegate);
			}).DisposeWith(disposable);
			return disposable;
		}
	}
}
