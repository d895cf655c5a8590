/*
 * Defines attached properties that let markup give an element a font icon or a style. A font icon
 * is forwarded to the Label or FontImageSource extension methods. A style change first strips the
 * old style's setters, behaviors and triggers and then applies the new one. Both steps walk the
 * BasedOn chain base-first, clone setter bindings and hook dynamic resources up by key.
 */
using System;
using System.Reflection;
using TalreRen.Toolkit.XF.Controls;
using TalreRen.Toolkit.XF.Extensions;
using TalreRen.Toolkit.XF.Extensions.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalreRen.Toolkit.XF.Behaviors;

public static class Apply
    {
        public static readonly BindableProperty FontIconProperty = BindableProperty.CreateAttached("FontIcon",
                                                          typeof(FontIcon),
                                                          typeof(Apply),
                                                          null,
                                                          propertyChanged: OnFontIconPropertyChanged);

        public static FontIcon GetFontIcon(BindableObject view)
        {
            return (FontIcon)view.GetValue(FontIconProperty);
        }

        public static void SetFontIcon(BindableObject view, FontIcon value)
        {
            view.SetValue(FontIconProperty, value);
        }
        
        /// <summary>
        /// Only Label and FontImageSource react, and other bindables keep the value without effect.
        /// A value that is not a FontIcon is passed on as null.
        /// </summary>
        static void OnFontIconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var value = newValue as FontIcon;

            if (bindable is Label label)
            {
                label.SetFontIcon(value);
                return;
            }

            if (bindable is FontImageSource fontImageSource)
            {
                fontImageSource.SetFontIcon(value);
            }
        }
        
        public static readonly BindableProperty StyleProperty = BindableProperty.CreateAttached("Style",
            typeof(Style),
            typeof(Apply),
            null,
            propertyChanged: OnStylePropertyChanged);

        public static Style GetStyle(BindableObject view)
        {
            return (Style)view.GetValue(StyleProperty);
        }

        public static void SetStyle(BindableObject view, Style value)
        {
            view.SetValue(StyleProperty, value);
        }
        
        /// <summary>
        /// Unapplying first means a property the old style set but the new one does not is cleared,
        /// even if it was later set directly on the element.
        /// </summary>
        static void OnStylePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            UnapplyStyle(bindable as Element, oldValue as Style);
            ApplyStyle(bindable as Element, newValue as Style);
        }

        internal static void ApplyStyle(Element element, Style style)
        {
            if (element == null || style == null)
                return;

            // The base style is applied first so the derived style's setters overwrite it. For
            // example, if BasedOn sets TextColor to Red and the derived style sets Blue, the
            // result is Blue.
            if (style.BasedOn != null)
                ApplyStyle(element, style.BasedOn);

            var elementType = element.GetType();
            var styleType = style.TargetType;
            // With ApplyToDerivedTypes false the element's type must match exactly; otherwise it
            // only has to be assignable. For example, a Label style with ApplyToDerivedTypes false
            // throws on a subclass of Label.
            if ((style.ApplyToDerivedTypes == false && elementType != styleType) ||
                styleType.IsAssignableFrom(elementType) == false)
                throw new Exception($"Cannot apply style [{style.Class}] to type [{styleType.Name}]");

            foreach (var setter in style.Setters)
            {
                var targetProperty = setter.Property;
                var targetProperyValue = setter.Value;
                if (targetProperyValue is Binding binding)
                {
                    // Cloning gives each element its own Binding instance instead of sharing the
                    // setter's object.
                    element.SetBinding(targetProperty, binding.Clone());
                    continue;
                }
                
                if (targetProperyValue is DynamicResource dynamicResourceKey)
                {
                    element.SetDynamicResource(targetProperty, dynamicResourceKey.Key);
                    continue;
                }
                
                element.SetValue(targetProperty, targetProperyValue);
            }

            // Behaviors and triggers are only added to VisualElements, and setters on other
            // elements are applied without them.
            if (element is VisualElement visualElement)
            {
                foreach (var behavior in style.Behaviors)
                    visualElement.Behaviors.Add(behavior);

                foreach (var trigger in style.Triggers)
                    visualElement.Triggers.Add(trigger);
            }
        }

        static void UnapplyStyle(Element element, Style style)
        {
            if (element == null || style == null)
                return;

            // The base chain is also walked here, so a derived style's removal clears the
            // inherited setters too.
            if (style.BasedOn != null)
                UnapplyStyle(element, style.BasedOn);

            var elementType = element.GetType();
            var styleType = style.TargetType;
            if ((style.ApplyToDerivedTypes == false && elementType != styleType) ||
                styleType.IsAssignableFrom(elementType) == false)
                throw new Exception($"Cannot apply style [{style.Class}] to type [{styleType.Name}]");

            // ClearValue returns each property to its default value, not to whatever it held
            // before the style was applied.
            foreach (var setter in style.Setters)
                element.ClearValue(setter.Property);

            if (element is VisualElement visualElement)
            {
                foreach (var behavior in style.Behaviors)
                    visualElement.Behaviors.Remove(behavior);

                foreach (var trigger in style.Triggers)
                    visualElement.Triggers.Remove(trigger);
            }
        }
    }
