// Stands in for ReactiveUI.Fody (its Fody weaver, named "ReactiveUI" in the Fody configuration).

using System.Collections.Generic;
using System.Linq;

using global::Fody;

using Mono.Cecil;
using Mono.Cecil.Cil;

namespace ReactiveUI.Fody
{
    /// <summary>
    /// Rewrites the setter of each [Reactive] auto-property of a ReactiveObject so that it calls
    /// IReactiveObjectExtensions.RaiseAndSetIfChanged on the backing field, raising
    /// PropertyChanging/PropertyChanged whenever the value changes.
    /// </summary>
    public class ModuleWeaver : BaseModuleWeaver
    {
        #region Constants

        private const string ReactiveAttributeName = "ReactiveUI.Fody.Helpers.ReactiveAttribute";

        private const string ReactiveObjectInterfaceName = "ReactiveUI.IReactiveObject";

        private const string ExtensionsTypeName = "ReactiveUI.IReactiveObjectExtensions";

        private const string RaiseAndSetMethodName = "RaiseAndSetIfChanged";

        #endregion

        #region BaseModuleWeaver

        /// <inheritdoc />
        public override IEnumerable<string> GetAssembliesForScanning()
        {
            yield return "netstandard";
            yield return "mscorlib";
            yield return "System.Runtime";
            yield return "ReactiveUI";
        }

        /// <inheritdoc />
        public override void Execute()
        {
            // Only [Reactive] auto-properties are woven in this stub; ReactiveUI.Fody's own weaver
            // also rewrites properties marked [ObservableAsProperty] and [ReactiveDependency], and
            // those are left as they are here.
            var properties = ModuleDefinition.GetTypes()
                .SelectMany(type => type.Properties)
                .Where(property => property.CustomAttributes.Any(a => a.AttributeType.FullName == ReactiveAttributeName))
                .ToList();

            if (properties.Count == 0)
            {
                return;
            }

            var raiseAndSet = ModuleDefinition.ImportReference(
                FindTypeDefinition(ExtensionsTypeName).Methods.Single(m => m.Name == RaiseAndSetMethodName
                    && m.GenericParameters.Count == 2
                    && m.Parameters.Count == 4
                    && m.Parameters[1].ParameterType.IsByReference));

            foreach (var property in properties)
            {
                var type = property.DeclaringType;
                if (type.IsValueType || !IsReactiveObject(type))
                {
                    WriteWarning($"{type.FullName}.{property.Name} is marked [Reactive] but {type.FullName} is not a ReactiveObject; left as it is.");
                    continue;
                }

                if (property.SetMethod == null || property.SetMethod.IsStatic)
                {
                    WriteError($"{type.FullName}.{property.Name} is marked [Reactive] but has no instance setter.");
                    continue;
                }

                var backingField = type.Fields.FirstOrDefault(f => f.Name == $"<{property.Name}>k__BackingField");
                if (backingField == null)
                {
                    WriteError($"{type.FullName}.{property.Name} is marked [Reactive] but is not an auto-property.");
                    continue;
                }

                WeaveSetter(property, backingField, raiseAndSet);
            }
        }

        #endregion

        #region Weaving

        /// <summary>
        /// Replaces the setter body with
        /// <c>this.RaiseAndSetIfChanged(ref backingField, value, "Name");</c>.
        /// </summary>
        private void WeaveSetter(PropertyDefinition property, FieldDefinition backingField, MethodReference raiseAndSet)
        {
            TypeReference self = property.DeclaringType;
            if (property.DeclaringType.HasGenericParameters)
            {
                var instance = new GenericInstanceType(property.DeclaringType);
                foreach (var parameter in property.DeclaringType.GenericParameters)
                {
                    instance.GenericArguments.Add(parameter);
                }

                self = instance;
            }

            var field = new FieldReference(backingField.Name, backingField.FieldType, self);
            var call = new GenericInstanceMethod(raiseAndSet);
            call.GenericArguments.Add(self);
            call.GenericArguments.Add(property.PropertyType);

            var setter = property.SetMethod;
            setter.Body.Instructions.Clear();
            setter.Body.Variables.Clear();
            setter.Body.ExceptionHandlers.Clear();
            setter.DebugInformation.SequencePoints.Clear();
            setter.DebugInformation.Scope = null;

            var il = setter.Body.GetILProcessor();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldflda, field);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldstr, property.Name);
            il.Emit(OpCodes.Call, call);
            il.Emit(OpCodes.Pop);
            il.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// True when the type or one of its bases implements ReactiveUI's IReactiveObject.
        /// </summary>
        private static bool IsReactiveObject(TypeDefinition type)
        {
            while (type != null)
            {
                if (type.Interfaces.Any(i => i.InterfaceType.FullName == ReactiveObjectInterfaceName))
                {
                    return true;
                }

                if (type.BaseType == null)
                {
                    return false;
                }

                try
                {
                    type = type.BaseType.Resolve();
                }
                catch (AssemblyResolutionException)
                {
                    return false;
                }
            }

            return false;
        }

        #endregion
    }
}
