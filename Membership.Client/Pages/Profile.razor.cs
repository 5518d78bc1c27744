/*
 * Renders the signed-in user's profile page and lets them change their password. On initialization
 * the component loads the current user through SecurityService, and the form stays hidden until
 * that user object exists. Each password box writes into its own component field through a
 * ValueChanged callback. A compare validator checks the confirmation against the new password, and
 * a valid submit calls FormSubmit, which sends the old and new password to
 * SecurityService.ChangePassword and shows the success or error alert according to the outcome.
 * BuildRenderTree builds all of the markup in code and reads those fields again on every render.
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
    /// Requires authorization, renders inside MainLayout and answers the /profile route. The
    /// framework sets the injected services below before OnInitializedAsync runs.
    /// </summary>
    [Authorize]
    [Microsoft.AspNetCore.Components.Layout(typeof(Shared.MainLayout.MainLayout))]
    [Microsoft.AspNetCore.Components.Route("/profile")]
    public class Profile : Microsoft.AspNetCore.Components.ComponentBase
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
        /// Runs once, after injection. Because it awaits, the component renders at least once
        /// before user is assigned, and the form's Visible check on user exists for that first
        /// render. A null Id on Security.User is passed to GetUserById as an empty string rather
        /// than as null.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {    user = await Security.GetUserById(Security.User.Id ?? "");
        await Load();
      }
      public async Task Load()
        {
        }

        /// <summary>
        /// The three password fields start as empty strings, not null. Each one is replaced through
        /// its box's ValueChanged callback whenever that box's value changes.
        /// </summary>
        protected string oldPassword = "";
        protected string newPassword = "";
        protected string confirmPassword = "";
        /// <summary>
        /// Assigned by OnInitializedAsync. It stays null until GetUserById completes, or stays null
        /// if GetUserById returns null, and while it is null the whole form is hidden.
        /// </summary>
        protected Database.Core.Main.ApplicationUser user;
        /// <summary>
        /// error holds the message of the last ChangePassword exception. FormSubmit sets
        /// errorVisible and successVisible to opposite values, so after any submit exactly one of
        /// the two alerts shows. Before the first submit neither alert shows.
        /// </summary>
        protected string error;
        protected bool errorVisible;
        protected bool successVisible;
        /// <summary>
        /// Handles the form's Submit, which RadzenTemplateForm raises only once its validators
        /// pass, so a mismatched confirmation never reaches this method. confirmPassword is not
        /// sent anywhere; only the old and new password go to ChangePassword. Any exception becomes
        /// the error alert instead of propagating to the caller.
        /// </summary>
        protected async System.Threading.Tasks.Task FormSubmit()
        {
            try {
                // If this call throws, the two flag assignments below are skipped and the catch
                // block sets the opposite state.
                await Security.ChangePassword(oldPassword, newPassword);
                errorVisible = false;
                successVisible = true;
            } catch (System.Exception exception) {
                successVisible = false;
                errorVisible = true;
                // exception.Message is later added as text content of the danger alert, so the
                // renderer encodes it as text rather than as markup.
                error = exception.Message;
            }
        }

        /// <summary>
        /// Builds the page in code. Each integer passed to the builder is a sequence number that
        /// Blazor uses to match frames between one render and the next, so every call site has to
        /// keep the same number on every render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // PageTitle sets the document title to Profile.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(2, "Profile");
            }));
            builder.CloseComponent();
            // These literal markup strings only add whitespace between the rendered elements.
            builder.AddMarkupContent(3, "\r\n");
            // The outer stack holds two rows: a heading row and the form row.
            builder.OpenComponent<RadzenStack>(4);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(stackBuilder =>
            {
                stackBuilder.OpenComponent<RadzenRow>(6);
                stackBuilder.AddComponentParameter(7, "AlignItems", AlignItems.Center);
                stackBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(headerRowBuilder =>
                {
                    headerRowBuilder.OpenComponent<RadzenColumn>(9);
                    headerRowBuilder.AddComponentParameter(10, "Size", 12);
                    headerRowBuilder.AddAttribute(11, "ChildContent", (RenderFragment)(headerColumnBuilder =>
                    {
                        // Renders the text "Profile" as an h1 element styled like H3, with its
                        // margin removed.
                        headerColumnBuilder.OpenComponent<RadzenText>(12);
                        headerColumnBuilder.AddComponentParameter(13, "Text", "Profile");
                        headerColumnBuilder.AddComponentParameter(14, "TextStyle", TextStyle.H3);
                        headerColumnBuilder.AddComponentParameter(15, "TagName", TagName.H1);
                        headerColumnBuilder.AddComponentParameter(16, "style", "margin: 0");
                        headerColumnBuilder.CloseComponent();
                    }));
                    headerRowBuilder.CloseComponent();
                }));
                stackBuilder.CloseComponent();
                stackBuilder.AddMarkupContent(17, "\r\n    ");
                stackBuilder.OpenComponent<RadzenRow>(18);
                stackBuilder.AddAttribute(19, "ChildContent", (RenderFragment)(formRowBuilder =>
                {
                    formRowBuilder.OpenComponent<RadzenColumn>(20);
                    formRowBuilder.AddComponentParameter(21, "SizeMD", 12);
                    formRowBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(formColumnBuilder =>
                    {
                        // The form is typed to ApplicationUser and receives user as its Data
                        // model. Radzen builds from that model the EditContext that the bound
                        // inputs and the validators share.
                        formColumnBuilder.OpenComponent<RadzenTemplateForm<Database.Core.Main.ApplicationUser>>(23);
                        formColumnBuilder.AddComponentParameter(24, "Method", "post");
                        // Creating the callback with this as the receiver makes Blazor re-render
                        // this component after FormSubmit finishes, which is how the updated alert
                        // flags reach the screen. FormSubmit takes no parameter, so the
                        // ApplicationUser value the form passes is not used.
                        formColumnBuilder.AddComponentParameter(25, "Submit", EventCallback.Factory.Create<Database.Core.Main.ApplicationUser>(this, FormSubmit));
                        formColumnBuilder.AddComponentParameter(26, "Data", user);
                        // False while user is null. The form then renders none of its content, so
                        // the later reads of user.Name never run against a null user.
                        formColumnBuilder.AddComponentParameter(27, "Visible", user != null);
                        // The child content receives the form's EditContext as context. It goes
                        // unused here because each input identifies its field through
                        // ValueExpression or Name.
                        formColumnBuilder.AddAttribute(28, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
                        {
                            formBuilder.OpenComponent<RadzenAlert>(29);
                            formBuilder.AddComponentParameter(30, "Size", AlertSize.Large);
                            formBuilder.AddComponentParameter(31, "Shade", Shade.Light);
                            formBuilder.AddComponentParameter(32, "AlertStyle", AlertStyle.Danger);
                            formBuilder.AddComponentParameter(33, "Variant", Variant.Flat);
                            formBuilder.AddComponentParameter(34, "Title", "Cannot change password");
                            // Visible only after a failed submit. Its body is the captured
                            // exception message.
                            formBuilder.AddComponentParameter(35, "Visible", errorVisible);
                            formBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(errorBuilder =>
                            {
                                errorBuilder.AddContent(37, error);
                            }));
                            formBuilder.CloseComponent();
                            formBuilder.AddMarkupContent(38, "\r\n                    ");
                            formBuilder.OpenComponent<RadzenAlert>(39);
                            formBuilder.AddComponentParameter(40, "Size", AlertSize.Large);
                            formBuilder.AddComponentParameter(41, "Shade", Shade.Light);
                            formBuilder.AddComponentParameter(42, "AlertStyle", AlertStyle.Success);
                            formBuilder.AddComponentParameter(43, "Variant", Variant.Flat);
                            // Visible only after ChangePassword has returned without throwing.
                            formBuilder.AddComponentParameter(44, "Visible", successVisible);
                            formBuilder.AddAttribute(45, "ChildContent", (RenderFragment)(successBuilder =>
                            {
                                successBuilder.AddMarkupContent(46, "\r\n                        Your password has been changed.\r\n                    ");
                            }));
                            formBuilder.CloseComponent();
                            formBuilder.AddMarkupContent(47, "\r\n                    ");
                            formBuilder.OpenComponent<RadzenRow>(48);
                            formBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(nameRowBuilder =>
                            {
                                nameRowBuilder.OpenComponent<RadzenColumn>(50);
                                nameRowBuilder.AddComponentParameter(51, "Size", 6);
                                nameRowBuilder.AddComponentParameter(52, "class", "position-relative");
                                nameRowBuilder.AddAttribute(53, "ChildContent", (RenderFragment)(nameColumnBuilder =>
                                {
                                    nameColumnBuilder.OpenComponent<RadzenTextBox>(54);
                                    nameColumnBuilder.AddComponentParameter(55, "LabelText", "Name");
                                    nameColumnBuilder.AddComponentParameter(56, "Placeholder", "Name");
                                    // Value, ValueChanged and ValueExpression together make a
                                    // two-way binding to user.Name. The callback writes each
                                    // change back into the loaded user object, and the expression
                                    // tells the form which field is being edited.
                                    nameColumnBuilder.AddComponentParameter(57, "Value", user.Name);
                                    nameColumnBuilder.AddComponentParameter(58, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { user.Name = value; }));
                                    nameColumnBuilder.AddComponentParameter(59, "ValueExpression", (Expression<Func<string>>)(() => user.Name));
                                    nameColumnBuilder.CloseComponent();
                                }));
                                nameRowBuilder.CloseComponent();
                            }));
                            formBuilder.CloseComponent();
                            formBuilder.AddMarkupContent(70, "\r\n                    ");
                            formBuilder.OpenComponent<RadzenStack>(71);
                            // Adds vertical spacing and caps the password column at half the
                            // available width.
                            formBuilder.AddComponentParameter(72, "style", "margin: 1rem 0; max-width: 50%");
                            formBuilder.AddAttribute(73, "ChildContent", (RenderFragment)(passwordsBuilder =>
                            {
                                passwordsBuilder.OpenComponent<RadzenFormField>(74);
                                passwordsBuilder.AddComponentParameter(75, "Text", "Current password");
                                passwordsBuilder.AddAttribute(76, "ChildContent", (RenderFragment)(oldPasswordBuilder =>
                                {
                                    oldPasswordBuilder.OpenComponent<RadzenPassword>(77);
                                    // The Name string registers this box with the form under that
                                    // key, which is how validators refer to a component.
                                    oldPasswordBuilder.AddComponentParameter(78, "Name", "OldPassword");
                                    // The current-password binding works like the Name box: Value
                                    // renders the oldPassword field, and ValueChanged assigns it
                                    // back.
                                    oldPasswordBuilder.AddComponentParameter(79, "Value", oldPassword);
                                    oldPasswordBuilder.AddComponentParameter(80, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { oldPassword = value; }));
                                    oldPasswordBuilder.AddComponentParameter(81, "ValueExpression", (Expression<Func<string>>)(() => oldPassword));
                                    oldPasswordBuilder.CloseComponent();
                                }));
                                passwordsBuilder.CloseComponent();
                                passwordsBuilder.OpenComponent<RadzenFormField>(82);
                                passwordsBuilder.AddComponentParameter(83, "Text", "New password");
                                passwordsBuilder.AddAttribute(84, "ChildContent", (RenderFragment)(newPasswordBuilder =>
                                {
                                    newPasswordBuilder.OpenComponent<RadzenPassword>(85);
                                    newPasswordBuilder.AddComponentParameter(86, "Name", "NewPassword");
                                    newPasswordBuilder.AddComponentParameter(87, "Value", newPassword);
                                    newPasswordBuilder.AddComponentParameter(88, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { newPassword = value; }));
                                    newPasswordBuilder.AddComponentParameter(89, "ValueExpression", (Expression<Func<string>>)(() => newPassword));
                                    newPasswordBuilder.CloseComponent();
                                }));
                                passwordsBuilder.CloseComponent();
                                passwordsBuilder.OpenComponent<RadzenFormField>(90);
                                passwordsBuilder.AddComponentParameter(91, "Text", "Confirm password");
                                passwordsBuilder.AddAttribute(92, "ChildContent", (RenderFragment)(confirmPasswordBuilder =>
                                {
                                    confirmPasswordBuilder.OpenComponent<RadzenPassword>(93);
                                    // The compare validator in this field's Helper finds the
                                    // confirmation box by the name ConfirmPassword.
                                    confirmPasswordBuilder.AddComponentParameter(94, "Name", "ConfirmPassword");
                                    confirmPasswordBuilder.AddComponentParameter(95, "Value", confirmPassword);
                                    confirmPasswordBuilder.AddComponentParameter(96, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { confirmPassword = value; }));
                                    confirmPasswordBuilder.AddComponentParameter(97, "ValueExpression", (Expression<Func<string>>)(() => confirmPassword));
                                    confirmPasswordBuilder.CloseComponent();
                                }));
                                // The Helper fragment renders beneath the Confirm password field,
                                // so the mismatch message appears directly under it.
                                passwordsBuilder.AddAttribute(98, "Helper", (RenderFragment)(compareBuilder =>
                                {
                                    compareBuilder.OpenComponent<RadzenCompareValidator>(99);
                                    // Value is newPassword as it was at this render, and the
                                    // validator checks the ConfirmPassword component's value
                                    // against it. Because every ValueChanged callback re-renders
                                    // the component, a changed new password reaches the validator
                                    // before the next check. For example, a new password of abc1
                                    // with a confirmation of abc2 shows "Passwords should be the
                                    // same" and blocks Submit.
                                    compareBuilder.AddComponentParameter(100, "Value", newPassword);
                                    compareBuilder.AddComponentParameter(101, "Component", "ConfirmPassword");
                                    compareBuilder.AddComponentParameter(102, "Text", "Passwords should be the same");
                                    compareBuilder.CloseComponent();
                                }));
                                passwordsBuilder.CloseComponent();
                            }));
                            formBuilder.CloseComponent();
                            formBuilder.AddMarkupContent(60, "\r\n                    ");
                            formBuilder.OpenComponent<RadzenStack>(61);
                            formBuilder.AddComponentParameter(62, "Orientation", Orientation.Horizontal);
                            formBuilder.AddComponentParameter(63, "AlignItems", AlignItems.Center);
                            formBuilder.AddComponentParameter(64, "JustifyContent", JustifyContent.End);
                            formBuilder.AddAttribute(65, "ChildContent", (RenderFragment)(buttonsBuilder =>
                            {
                                buttonsBuilder.OpenComponent<RadzenButton>(66);
                                // This submit-type button has no Click handler of its own.
                                // Pressing it makes the form validate and then raise Submit.
                                buttonsBuilder.AddComponentParameter(67, "ButtonType", ButtonType.Submit);
                                buttonsBuilder.AddComponentParameter(68, "Text", "Change password");
                                buttonsBuilder.AddComponentParameter(69, "Variant", Variant.Flat);
                                buttonsBuilder.CloseComponent();
                            }));
                            formBuilder.CloseComponent();
                        }));
                        formColumnBuilder.CloseComponent();
                    }));
                    formRowBuilder.CloseComponent();
                }));
                stackBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
