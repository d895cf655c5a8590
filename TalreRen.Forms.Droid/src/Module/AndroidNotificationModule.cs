/*
 * Autofac module that registers the Android notification services: the local notification
 * singleton, a push-notification adapter over CrossPushNotification, and the Freshchat message
 * interceptor.
 */
using ApplicationService.PushNotification.Native.Service;
using ApplicationService.Android.Notification;
using ApplicationService.PushNotification.Contract;
using ApplicationService.PushNotification.Contract.Service;
using Autofac;
using Plugin.PushNotification;
using TalreRen.Forms.Droid.Implementation.ApplicationService.PushNotification;
using System.Collections.Generic;
using ApplicationService.Contract.Notification;

namespace TalreRen.Forms.Droid.Module
{
    public class AndroidNotificationModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            //bind the generic interface with the platform specific implementation
            base
                .Load(builder);
            // The existing singleton is registered both as the default ILocalNotificationService
            // and under the name "platform-specific", so it can be resolved either way.
            builder
                .RegisterInstance(AndroidLocalNotificationService.Instance)
                .As<ILocalNotificationService>()
                .Named<ILocalNotificationService>("platform-specific")
                .SingleInstance();
            // TypedParameter matches constructor parameters by type. The adapter receives
            // CrossPushNotification.Current and a factory that turns raw data through
            // PushNotificationAdapter.From, which can return null. SingleInstance keeps one
            // adapter per container.
            builder
                .RegisterType<AndroidCrossGeeksPushNotificationServiceAdapter>()
                .WithParameter(TypedParameter.From(CrossPushNotification.Current))
                .WithParameter(TypedParameter.From<System.Func<IDictionary<string, object>, global::ApplicationService.PushNotification.Contract.IPushNotification>>((data) => PushNotificationAdapter.From(data)))
                .As<IPushNotificationService>()
                .Named<IPushNotificationService>("platform-specific")
                .SingleInstance();
            // Registered only as its own concrete type with Autofac's default lifetime, so each
            // resolve creates a new interceptor; it is not registered as IMessageInterceptor.
            builder
                .RegisterType<FreshchatMessageInterceptor>();
        }
    }
}
