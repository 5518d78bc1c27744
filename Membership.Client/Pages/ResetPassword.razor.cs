/*
 * Shows an email form that asks SecurityService to reset the password for that address, and
 * reports the result by closing the dialog it runs in. OnInitializedAsync creates an empty
 * ApplicationUser that serves only as the form model, and the email box writes into its Email
 * property. A required validator blocks an empty value, and a valid submit calls FormSubmit.
 * Success closes the dialog with true and Cancel closes it with false, while a failure keeps the
 * dialog open and shows the exception message. isBusy drives the Reset button's busy text during
 * the request.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;

namespace Membership.Client.Pages
{
    /// <summary>
    /// The class has a layout but no Route attribute, so the router never maps a URL to it. Its
    /// outcome goes through DialogService.Close to whatever code opened the dialog.
    /// </summary>
    [Microsoft.AspNetCore.Components.Layout(typeof(Shared.MainLayout.MainLayout))]
    public class ResetPassword : Microsoft.AspNetCore.Components.ComponentBase
    {/// <summary>
        /// Gets or sets the JSRuntimen.
        /// </summary>
        [Inject]
        protected IJSRuntime JSRuntime { get; set; }
        /// <summary>
        /// Gets or sets the <see cref="NavigationManager" />.
        /// </summary>
        [Inject]
        protected NavigationManager NavigationManager { get; set; }
        /// <summary>
        /// Gets or sets the <see cref="DialogService" />.
        /// </summary>
        [Inject]
        protected DialogService DialogService { get; set; }
        /// <summary>
        /// Gets or sets the <see cref="TooltipService" />.
        /// </summary>
        [Inject]
        protected TooltipService TooltipService { get; set; }
        /// <summary>
        /// Gets or sets the <see cref="ContextMenuService" />.
        /// </summary>
        [Inject]
        protected ContextMenuService ContextMenuService { get; set; }
        /// <summary>
        /// Gets or sets the <see cref="NotificationService" />.
        /// </summary>
        [Inject]
        protected NotificationService NotificationService { get; set; }
        /// <summary>
        /// Gets or sets the SecurityService.
        /// </summary>
        [Inject]
        protected SecurityService Security { get; set; }
        /// <summary>
        /// A new, empty ApplicationUser that only carries the Email typed into the form. No code
        /// here loads it from storage.
        /// </summary>
        protected Database.Core.Main.ApplicationUser user;
        /// <summary>
        /// True while ResetPassword is being awaited. It feeds the Reset button's IsBusy parameter.
        /// </summary>
        protected bool isBusy;
        protected bool errorVisible;
        protected string error;
        /// <summary>
        /// The method never awaits, so it completes before the first render. user is therefore
        /// already set when the form's Visible check and the user.Email binding first run.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnInitializedAsync()
        {
            user = new Database.Core.Main.ApplicationUser();
        }
        /// <summary>
        /// Runs only after the required validator passes. isBusy is set first, so the re-render
        /// that happens at the await shows "Resetting ...". On success the dialog closes with true;
        /// on an exception the message is shown and the dialog stays open. Because the line
        /// resetting isBusy sits after the try/catch, it runs on both paths.
        /// </summary>
        protected async System.Threading.Tasks.Task FormSubmit()
        {
            try {
                isBusy = true;
                 await Security.ResetPassword(user.Email);
                // Reached only if ResetPassword did not throw. Close(true) hands a success result
                // to the code that opened the dialog.
                DialogService.Close(true);
            } catch(System.Exception exception) {
                // Shows the danger alert with the exception text; the dialog is not closed on this
                // path.
                errorVisible = true;
                error = exception.Message;
            }
            isBusy = false;
        }
        /// <summary>
        /// Closes the dialog with false without contacting SecurityService. The method has no
        /// await, so it completes synchronously.
        /// </summary>
        protected async System.Threading.Tasks.Task CancelClick()
        {
          DialogService.Close(false);
        }

        /// <summary>
        /// Builds the markup in code. Each call site keeps a fixed sequence number so that Blazor
        /// can match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(2, "Reset password");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");
            builder.OpenComponent<RadzenRow>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(rowBuilder =>
            {
                rowBuilder.OpenComponent<RadzenColumn>(6);
                rowBuilder.AddComponentParameter(7, "SizeMD", 12);
                rowBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(columnBuilder =>
                {
                    // The form takes user as its Data model, and the inputs and the validator
                    // inside share the EditContext that Radzen builds from that model.
                    columnBuilder.OpenComponent<RadzenTemplateForm<Database.Core.Main.ApplicationUser>>(9);
                    columnBuilder.AddComponentParameter(10, "Data", user);
                    // user is already assigned before the first render, so this condition is true
                    // from the start and the form shows at once.
                    columnBuilder.AddComponentParameter(11, "Visible", user != null);
                    // Because the callback's receiver is this, the component re-renders once
                    // FormSubmit completes, which is how the alert and the busy state refresh.
                    columnBuilder.AddComponentParameter(12, "Submit", EventCallback.Factory.Create<Database.Core.Main.ApplicationUser>(this, FormSubmit));
                    columnBuilder.AddAttribute(13, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
                    {
                        formBuilder.OpenComponent<RadzenAlert>(14);
                        formBuilder.AddComponentParameter(15, "Shade", Shade.Lighter);
                        formBuilder.AddComponentParameter(16, "Variant", Variant.Flat);
                        formBuilder.AddComponentParameter(17, "Size", AlertSize.Small);
                        formBuilder.AddComponentParameter(18, "AlertStyle", AlertStyle.Danger);
                        // Hidden until a submit fails. Its text is the captured exception message,
                        // added as plain text content.
                        formBuilder.AddComponentParameter(19, "Visible", errorVisible);
                        formBuilder.AddAttribute(20, "ChildContent", (RenderFragment)(errorBuilder =>
                        {
                            errorBuilder.AddContent(21, error);
                        }));
                        formBuilder.CloseComponent();
                        formBuilder.AddMarkupContent(22, "\r\n            \r\n            ");
                        formBuilder.OpenComponent<RadzenRow>(23);
                        formBuilder.AddComponentParameter(24, "style", "margin-bottom: 1rem");
                        formBuilder.AddAttribute(25, "ChildContent", (RenderFragment)(emailRowBuilder =>
                        {
                            emailRowBuilder.OpenComponent<RadzenColumn>(26);
                            emailRowBuilder.AddComponentParameter(27, "SizeMD", 4);
                            emailRowBuilder.AddAttribute(28, "ChildContent", (RenderFragment)(labelBuilder =>
                            {
                                labelBuilder.OpenComponent<RadzenLabel>(29);
                                labelBuilder.AddComponentParameter(30, "Component", "userName");
                                labelBuilder.AddComponentParameter(31, "style", "width: 100%");
                                labelBuilder.AddComponentParameter(32, "Text", "Email");
                                labelBuilder.CloseComponent();
                            }));
                            emailRowBuilder.CloseComponent();
                            emailRowBuilder.AddMarkupContent(33, "\r\n                ");
                            emailRowBuilder.OpenComponent<RadzenColumn>(34);
                            emailRowBuilder.AddComponentParameter(35, "SizeMD", 8);
                            emailRowBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(inputBuilder =>
                            {
                                inputBuilder.OpenComponent<RadzenTextBox>(37);
                                inputBuilder.AddComponentParameter(38, "style", "display: block; width: 100%");
                                // The required validator below finds this box through the key
                                // UserName.
                                inputBuilder.AddComponentParameter(39, "Name", "UserName");
                                inputBuilder.AddComponentParameter(40, "Value", user.Email);
                                // Together with Value and ValueExpression, this callback makes a
                                // two-way binding: each change is written into user.Email, which
                                // FormSubmit later sends.
                                inputBuilder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { user.Email = value; }));
                                inputBuilder.AddComponentParameter(42, "ValueExpression", (Expression<Func<string>>)(() => user.Email));
                                inputBuilder.CloseComponent();
                                inputBuilder.AddMarkupContent(43, "\r\n                    ");
                                // Blocks Submit and shows "Email is required" while the UserName
                                // box is empty.
                                inputBuilder.OpenComponent<RadzenRequiredValidator>(44);
                                inputBuilder.AddComponentParameter(45, "Component", "UserName");
                                inputBuilder.AddComponentParameter(46, "Text", "Email is required");
                                inputBuilder.CloseComponent();
                            }));
                            emailRowBuilder.CloseComponent();
                        }));
                        formBuilder.CloseComponent();
                        formBuilder.AddMarkupContent(47, "\r\n            ");
                        formBuilder.OpenComponent<RadzenStack>(48);
                        formBuilder.AddComponentParameter(49, "Orientation", Orientation.Horizontal);
                        formBuilder.AddComponentParameter(50, "AlignItems", AlignItems.Center);
                        formBuilder.AddComponentParameter(51, "JustifyContent", JustifyContent.End);
                        formBuilder.AddComponentParameter(52, "Gap", "0.5rem");
                        formBuilder.AddAttribute(53, "ChildContent", (RenderFragment)(buttonsBuilder =>
                        {
                            buttonsBuilder.OpenComponent<RadzenButton>(54);
                            buttonsBuilder.AddComponentParameter(55, "ButtonType", ButtonType.Submit);
                            buttonsBuilder.AddComponentParameter(56, "Icon", "save");
                            buttonsBuilder.AddComponentParameter(57, "Text", "Reset");
                            // While isBusy is true the button shows BusyText instead of its normal
                            // text, which signals that the request is still running.
                            buttonsBuilder.AddComponentParameter(58, "IsBusy", isBusy);
                            buttonsBuilder.AddComponentParameter(59, "BusyText", "Resetting ...");
                            buttonsBuilder.AddComponentParameter(60, "Variant", Variant.Flat);
                            buttonsBuilder.CloseComponent();
                            buttonsBuilder.AddMarkupContent(61, "\r\n                    ");
                            buttonsBuilder.OpenComponent<RadzenButton>(62);
                            buttonsBuilder.AddComponentParameter(63, "ButtonStyle", ButtonStyle.Light);
                            buttonsBuilder.AddComponentParameter(64, "Text", "Cancel");
                            // Cancel is a plain click button rather than a submit button, so it
                            // bypasses validation and closes the dialog even when the email box is
                            // empty.
                            buttonsBuilder.AddComponentParameter(65, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, CancelClick));
                            buttonsBuilder.AddComponentParameter(66, "Variant", Variant.Flat);
                            buttonsBuilder.CloseComponent();
                        }));
                        formBuilder.CloseComponent();
                    }));
                    columnBuilder.CloseComponent();
                }));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
