/*
 * Hooks into the enclosing form's EditContext. On init it finds the first non-abstract IValidator
 * for the model's type in the model's assembly, builds it with its parameterless constructor, and
 * subscribes to validation requests and field changes. A full request clears and refills every
 * message. A field change validates the whole model but keeps only that field's errors. Nested
 * error paths are mapped back to the object that owns the property, so messages land on the right
 * input.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Membership.Shared.FluentValidation
{
    // Validates the form's model with the FluentValidation validator found in the model's assembly.
    public class FluentValidationValidator : ComponentBase
    {
        [CascadingParameter]
        private EditContext CurrentEditContext { get; set; }

        private ValidationMessageStore messages;
        private IValidator validator;

        protected override void OnInitialized()
        {
            var modelType = CurrentEditContext.Model.GetType();
            var validatorType = typeof(IValidator<>).MakeGenericType(modelType);
            var type = modelType.Assembly.GetTypes().FirstOrDefault(t => !t.IsAbstract && validatorType.IsAssignableFrom(t));
            // With no matching validator nothing is subscribed, so this component adds no messages
            // to the form.
            if (type == null)
                return;
            validator = (IValidator)Activator.CreateInstance(type);
            messages = new ValidationMessageStore(CurrentEditContext);
            CurrentEditContext.OnValidationRequested += (sender, e) => Validate(null);
            CurrentEditContext.OnFieldChanged += (sender, e) => Validate(e.FieldIdentifier);
        }

        private void Validate(FieldIdentifier? field)
        {
            var model = CurrentEditContext.Model;
            var result = validator.Validate(new ValidationContext<object>(model));
            if (field == null)
                messages.Clear();
            else
                messages.Clear(field.Value);
            foreach (var error in result.Errors)
            {
                var id = ToFieldIdentifier(model, error.PropertyName);
                if (field == null || id.Equals(field.Value))
                    messages.Add(id, error.ErrorMessage);
            }
            CurrentEditContext.NotifyValidationStateChanged();
        }

        // "partyMast.Name" -> (model.partyMast, "Name")
        private static FieldIdentifier ToFieldIdentifier(object model, string propertyPath)
        {
            var parts = propertyPath.Split('.');
            var owner = model;
            for (var i = 0; i < parts.Length - 1 && owner != null; i++)
                owner = owner.GetType().GetProperty(parts[i])?.GetValue(owner);
            // If a step of the path is unknown or null, the message is attached to the root model
            // under the last name: "partyMast.Name" with partyMast null gives (model, "Name").
            return new FieldIdentifier(owner ?? model, parts[^1]);
        }
    }
}
