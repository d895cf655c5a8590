using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reflection;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Behaviors;

/// <summary>
/// Base for behaviours that need the attached view, a disposable bag cleared on detach, and a
/// binding context that follows the view.
/// </summary>
public abstract class BaseBehavior<TElement> : Behavior<TElement> where TElement : Element
{
    private static readonly MethodInfo _getContextMethod;
    private static readonly FieldInfo _bindingField;

    private CompositeDisposable _disposables;

    private bool _isAttached;

    private BindingBase _defaultBindingContextBinding;

    /// <summary>
    /// Looks up the internal GetContext method and its Binding field by reflection once per closed
    /// generic type; if either is absent, IsBound always reports false.
    /// </summary>
    static BaseBehavior()
    {
        _getContextMethod = typeof(BindableObject).GetRuntimeMethods().FirstOrDefault(m => m.Name == "GetContext");
        _bindingField = _getContextMethod?.ReturnType.GetRuntimeField("Binding");
    }

    protected TElement View { get; private set; }

    protected CompositeDisposable Disposables => _disposables;

    protected bool IsAttached => _isAttached;

    /// <summary>
    /// Binds the context to the view only when nothing else already binds it, so an explicit
    /// binding from markup wins.
    /// </summary>
    internal bool TrySetBindingContext(Binding binding)
    {
        if (!IsBound(BindingContextProperty))
        {
            SetBinding(BindingContextProperty, _defaultBindingContextBinding = binding);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only removes the binding this behaviour added itself, leaving a user's own binding in place.
    /// </summary>
    internal bool TryRemoveBindingContext()
    {
        if (_defaultBindingContextBinding != null)
        {
            RemoveBinding(BindingContextProperty);
            _defaultBindingContextBinding = null;
            return true;
        }

        return false;
    }

    protected virtual void OnViewPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        
    }

    protected override void OnAttachedTo(TElement bindable)
    {
        base.OnAttachedTo(bindable);
        View = bindable;

        bindable.PropertyChanged += OnViewPropertyChanged;

        // when using CompiledBindings, the BindingContext is not set, so have to MANUALLY set it.  Otherwise
        // any behavior properties that bind to view properties will NOT work
        // note: doing it this way allows us to use SetBinding because we created the binding using code. Not xaml,
        //       since xaml doesn't yet support using binding markup extensions for attached bindable properties in combination
        //       with CompiledBindings.
        TrySetBindingContext(new Binding { Path = BindingContextProperty.PropertyName, Source = bindable });

        // A fresh bag each attach; anything added during an earlier attach is disposed first.
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        _isAttached = true;
    }

    protected override void OnDetachingFrom(TElement bindable)
    {
        base.OnDetachingFrom(bindable);

        TryRemoveBindingContext();

        bindable.PropertyChanged -= OnViewPropertyChanged;

        View = null;

        _disposables?.Dispose();
        _disposables = null;

        _isAttached = false;
    }

    /// <summary>
    /// True when the property has a binding other than defaultBinding.
    /// </summary>
    protected bool IsBound(BindableProperty property, BindingBase defaultBinding = null)
    {
        var contextMethodResult = _getContextMethod?.Invoke(this, new object[] { property });

        if (contextMethodResult != null)
        {
            var binding = _bindingField?.GetValue(contextMethodResult) as BindingBase;

            if (binding != null)
                return binding != defaultBinding;
        }

        return false;
    }
}
