// Stands in for the weaver of ReactiveUI.Fody: weaves [Reactive] and [ObservableAsProperty]
// properties of the classes that implement ReactiveUI.IReactiveObject.
using System.Collections.Generic;
using System.Linq;
using Fody;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;

namespace ReactiveUI.Fody
{
    public class ModuleWeaver : BaseModuleWeaver
    {
        private MethodReference _raiseAndSetIfChanged;
        private TypeReference _helperType;
        private MethodReference _helperValue;

        public override IEnumerable<string> GetAssembliesForScanning()
        {
            yield return "ReactiveUI";
        }

        public override void Execute()
        {
            _raiseAndSetIfChanged = ModuleDefinition.ImportReference(
                FindTypeDefinition("ReactiveUI.IReactiveObjectExtensions").Methods.Single(m => m.Name == "RaiseAndSetIfChanged"));
            var helper = FindTypeDefinition("ReactiveUI.ObservableAsPropertyHelper`1");
            _helperType = ModuleDefinition.ImportReference(helper);
            _helperValue = ModuleDefinition.ImportReference(helper.Properties.Single(p => p.Name == "Value").GetMethod);

            foreach (var type in ModuleDefinition.GetTypes().Where(t => t.IsClass && IsReactiveObject(t)))
            {
                var self = type.HasGenericParameters ? type.MakeGenericInstanceType(type.GenericParameters.ToArray()) : (TypeReference)type;
                foreach (var property in type.Properties)
                {
                    if (Has(property, "ReactiveUI.Fody.Helpers.ReactiveAttribute"))
                        WeaveReactive(type, self, property);
                    else if (Has(property, "ReactiveUI.Fody.Helpers.ObservableAsPropertyAttribute"))
                        WeaveObservableAsProperty(type, self, property);
                }
            }
        }

        /// <summary>
        /// Setter of an auto-property: this.RaiseAndSetIfChanged(ref backingField, value, name).
        /// A property with a body of its own raises by itself and is left alone.
        /// </summary>
        private void WeaveReactive(TypeDefinition type, TypeReference self, PropertyDefinition property)
        {
            var field = type.Fields.FirstOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");
            // A property without a backing field is skipped silently here; ReactiveUI.Fody reports
            // it as an error instead.
            if (field == null || property.SetMethod == null || property.SetMethod.IsStatic)
                return;

            var raise = new GenericInstanceMethod(_raiseAndSetIfChanged);
            raise.GenericArguments.Add(self);
            raise.GenericArguments.Add(property.PropertyType);

            var body = property.SetMethod.Body;
            body.Instructions.Clear();
            body.Variables.Clear();
            body.ExceptionHandlers.Clear();
            var il = body.GetILProcessor();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldflda, Reference(field, self));
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldstr, property.Name);
            il.Emit(OpCodes.Call, raise);
            il.Emit(OpCodes.Pop);
            il.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Getter: the value of the ObservableAsPropertyHelper in the field '$' + name, or the
        /// default value while ToPropertyEx has not set it.
        /// </summary>
        private void WeaveObservableAsProperty(TypeDefinition type, TypeReference self, PropertyDefinition property)
        {
            if (property.GetMethod == null || property.GetMethod.IsStatic)
                return;

            var helperType = _helperType.MakeGenericInstanceType(property.PropertyType);
            var field = new FieldDefinition("$" + property.Name, FieldAttributes.Private, helperType);
            type.Fields.Add(field);
            var value = new MethodReference(_helperValue.Name, _helperValue.ReturnType, helperType) { HasThis = true };

            var body = property.GetMethod.Body;
            body.Instructions.Clear();
            body.Variables.Clear();
            body.ExceptionHandlers.Clear();
            body.InitLocals = true;
            var defaultValue = new VariableDefinition(property.PropertyType);
            body.Variables.Add(defaultValue);
            var il = body.GetILProcessor();
            var read = il.Create(OpCodes.Callvirt, value);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, Reference(field, self));
            il.Emit(OpCodes.Dup);
            il.Emit(OpCodes.Brtrue_S, read);
            il.Emit(OpCodes.Pop);
            il.Emit(OpCodes.Ldloc, defaultValue);
            il.Emit(OpCodes.Ret);
            il.Append(read);
            il.Emit(OpCodes.Ret);
        }

        private static FieldReference Reference(FieldDefinition field, TypeReference self) =>
            self == field.DeclaringType ? field : new FieldReference(field.Name, field.FieldType, self);

        private static bool Has(PropertyDefinition property, string attribute) =>
            property.CustomAttributes.Any(a => a.AttributeType.FullName == attribute);

        private static bool IsReactiveObject(TypeDefinition type)
        {
            for (var t = type; t != null; t = t.BaseType?.Resolve())
            {
                if (t.Interfaces.Any(i => i.InterfaceType.FullName == "ReactiveUI.IReactiveObject"))
                    return true;
            }
            return false;
        }
    }
}
