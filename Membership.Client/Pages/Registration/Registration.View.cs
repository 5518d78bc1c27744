/*
 * Builds the whole member registration page by hand with a RenderTreeBuilder, guarded by
 * IsReadyToLoad: until that is true only a loading component is shown. Once ready, it renders a
 * page title and a Radzen template form whose Data is partyMastModel. Nested cards, rows and
 * columns hold inputs that write each edit straight back into partyMastModel.partyMast, into
 * BillMastModel's pay code, or into page fields such as CountryId, DistrictId, TalukId, ItMastId
 * and the file strings. Event handlers like OnSubmit, GenerateOTP and the place-cascade handlers
 * are wired through EventCallback.Factory with this component as receiver, so each completed
 * handler triggers a re-render. Visibility and enabled state are recomputed on every render from
 * Id, RegType, Sdid, RegPath and RegChecked.
 */
using AutoMapper;
using Membership.Shared.Components;
using Membership.Shared.FluentValidation;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System;
using System.Linq.Expressions;
using System.Security.Cryptography;

namespace Membership.Client.Pages.Registration
{
    [Layout(typeof(Shared.MainLayout.MainLayout))]

    public partial class Registration : BaseComponent
    {
        /// <summary>
        /// Replaces the markup-driven render with explicit frames. Every Open call must be matched
        /// by a Close at the same nesting level, and each sequence number must stay fixed for its
        /// call site. Blazor's diff pairs frames between renders by these numbers, so renumbering
        /// or reusing one makes the diff treat old and new content as unrelated. That would rebuild
        /// inputs and drop focus or typed text.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The page-local CSS is emitted at sequence 0 before the readiness check, so it is
            // present in both the loading and the ready state. The classes defined here are
            // referenced below by string only: responsive-card, txt, lbl, btn-container, btn and
            // custom-dropdown. Renaming one here without also renaming its string use silently
            // removes that styling.
            builder.AddMarkupContent(0, "<style>\r\n    .responsive-card {\r\n        width: auto; /* Full width by default */\r\n        max-width: 1000px; /* Maximum width */\r\n        /* margin: 0 auto; */ /* Center the card horizontally */\r\n    }\r\n\r\n    .txt {\r\n        display: block;\r\n        border-radius: 3px;\r\n        width: 100%;\r\n        font-family: 'Century Gothic';\r\n    }\r\n\r\n    .lbl {\r\n        font-size: 15px;\r\n        font-family: 'Century Gothic';\r\n    }\r\n\r\n    .btn-container {\r\n        display: flex;\r\n        justify-content: flex-end;\r\n        width: 100%;\r\n    }\r\n\r\n    .btn {\r\n        margin-right: 2px;\r\n    }\r\n\r\n        .btn:last-child {\r\n            margin-right: 0;\r\n        }\r\n\r\n    .custom-dropdown .rz-dropdown-empty {\r\n        color: #999; /* Color for the placeholder text */\r\n        font-style: italic; /* Style for the placeholder text */\r\n    }\r\n\r\n</style>");
            // Everything that dereferences partyMastModel, BillMastModel or FetchAadharRequest
            // sits inside this branch. Until IsReadyToLoad is true none of those objects are
            // touched during rendering. The else branch renders only the loading panel.
            if (IsReadyToLoad)
            {
                // PageTitle is a Blazor component that sets the browser document title. Its
                // ChildContent is a fragment that writes the fixed text at its own sequence number
                // inside the nested builder.
                builder.OpenComponent<PageTitle>(1);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(title => title.AddContent(3, "Member Registration")));
                builder.CloseComponent();
                // Whitespace-only markup is kept between siblings so that spacing between
                // inline-rendered elements matches the layout the markup would produce. Removing
                // these does not change the bindings, only spacing.
                builder.AddMarkupContent(4, "\r\n    ");
                // RadzenContent is the outer wrapper for the page. Its parameters are passed as
                // plain values and strings. IsLoading takes the current isLoading field each
                // render, so toggling that field and re-rendering updates the wrapper.
                builder.OpenComponent<RadzenContent>(5);
                builder.AddComponentParameter(6, "Container", "main");
                builder.AddComponentParameter(7, "class", "h-100");
                builder.AddComponentParameter(8, "IsLoading", isLoading);
                builder.AddComponentParameter(9, "LoadData", "Load");
                builder.AddComponentParameter(10, "Style", "overflow:initial;");
                // The whole form is built inside this ChildContent fragment. The fragment runs
                // when RadzenContent renders its content, not at the moment this line executes, so
                // it reads partyMastModel and the other fields as they are at that later time.
                builder.AddAttribute(11, "ChildContent", (RenderFragment)(content =>
                {
                    // The form is typed to PartyMastModel. Its Submit callback therefore receives
                    // a PartyMastModel, the same object passed as Data.
                    content.OpenComponent<RadzenTemplateForm<PartyMastModel>>(12);
                    // RadzenTemplateForm raises Submit only when validation of its EditContext
                    // passes. An invalid form reaches neither OnSubmit nor any save logic behind
                    // it. The receiver this makes the component re-render after OnSubmit finishes.
                    content.AddComponentParameter(13, "Submit", EventCallback.Factory.Create<PartyMastModel>(this, OnSubmit));
                    content.AddComponentParameter(14, "Data", partyMastModel);
                    // The form is hidden while partyMastModel is null. Its content fragments
                    // dereference partyMastModel.partyMast and partyMastModel.partyMast.PartyExtra
                    // without null checks. Those objects therefore have to exist whenever the form
                    // content is actually rendered.
                    content.AddComponentParameter(15, "Visible", partyMastModel != null);
                    // RadzenTemplateForm's ChildContent is a RenderFragment<EditContext>. The
                    // outer lambda receives the form's EditContext and the inner one receives the
                    // builder. Every input below is placed inside this fragment so that it picks
                    // up the form's cascaded EditContext.
                    content.AddAttribute(16, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                    {
                        // Placed first inside the form so it receives the same cascaded
                        // EditContext as every input. The ValidationMessage components below can
                        // only show messages that have been recorded against that context.
                        form.OpenComponent<FluentValidationValidator>(17);
                        form.CloseComponent();
                        form.AddMarkupContent(18, "\r\n                ");
                        // The single card that frames the whole form.
                        form.OpenComponent<RadzenCard>(19);
                        form.AddComponentParameter(20, "Style", "border-radius:10px;");
                        // responsive-card comes from the style block above and limits the card to
                        // 1000px. The rz-my-12 and rz-mx-auto utility classes set vertical margin
                        // and centre the card horizontally.
                        form.AddComponentParameter(21, "Class", "rz-my-12 rz-mx-auto responsive-card");
                        form.AddAttribute(22, "ChildContent", (RenderFragment)(card =>
                        {
                            // The stack lays out the sections vertically. Each section below is
                            // one RadzenRow inside it, separated by whitespace markup.
                            card.OpenComponent<RadzenStack>(23);
                            card.AddAttribute(24, "ChildContent", (RenderFragment)(stack =>
                            {
                                // Heading
                                stack.OpenComponent<RadzenRow>(25);
                                stack.AddAttribute(26, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(27);
                                    // Size 12 is the full width of Radzen's 12-column grid, so the
                                    // heading spans the whole card at every screen size.
                                    row.AddComponentParameter(28, "Size", 12);
                                    row.AddAttribute(29, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenText>(30);
                                        col.AddComponentParameter(31, "Text", "Member Registration");
                                        col.AddComponentParameter(32, "class", "mb-4");
                                        // TextStyle sets the visual size and TagName sets the HTML
                                        // element. Both are H5 here, so the heading looks like and
                                        // is emitted as an h5.
                                        col.AddComponentParameter(33, "TextStyle", TextStyle.H5);
                                        col.AddComponentParameter(34, "TagName", TagName.H5);
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(35, "\r\n                        ");

                                // OTP verification
                                stack.OpenComponent<RadzenCard>(36);
                                stack.AddComponentParameter(37, "Style", "background-color:aliceblue; overflow:scroll");
                                // Visible is the constant false. The whole OTP card and its
                                // inputs, GenerateOTP and SubmitOTP buttons are not displayed
                                // whatever the state of FetchAadharRequest or isBusy. Its fragment
                                // still reads partyMastModel.partyMast.PartyExtra and
                                // FetchAadharRequest when rendered, so those references must stay
                                // valid.
                                stack.AddComponentParameter(38, "Visible", false);
                                stack.AddAttribute(39, "ChildContent", (RenderFragment)(otpCard =>
                                {
                                    otpCard.OpenComponent<RadzenRow>(40);
                                    otpCard.AddAttribute(41, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenColumn>(42);
                                        col.AddComponentParameter(43, "Size", 12);
                                        // Column widths in this row add up to 4 + 3 + 3 + 2 = 12
                                        // at SM and MD sizes, so the four controls share one line
                                        // there. With Size 12 they stack one per line on the
                                        // smallest screens.
                                        col.AddComponentParameter(44, "SizeMD", 4);
                                        col.AddComponentParameter(45, "SizeSM", 4);
                                        col.AddAttribute(46, "ChildContent", (RenderFragment)(cell =>
                                        {
                                            // RadzenNumeric with a string type argument accepts
                                            // digits while keeping the bound value a string.
                                            // ShowUpDown false removes the increment and decrement
                                            // arrows.
                                            cell.OpenComponent<RadzenNumeric<string>>(47);
                                            cell.AddComponentParameter(48, "ShowUpDown", false);
                                            cell.AddComponentParameter(49, "class", "txt");
                                            // Editable only when Id equals "-1". For any other Id,
                                            // for example "25", the field is rendered disabled and
                                            // keeps the loaded value.
                                            cell.AddComponentParameter(50, "Disabled", Id != "-1");
                                            cell.AddComponentParameter(51, "Placeholder", "Enter Aadhar Number..");
                                            // Value, ValueChanged and ValueExpression together
                                            // form the two-way binding. Value pushes the model
                                            // value in, ValueChanged writes the user's edit back,
                                            // and ValueExpression identifies the field to the
                                            // EditContext so validation and ValidationMessage can
                                            // match it.
                                            cell.AddComponentParameter(52, "Value", partyMastModel.partyMast.PartyExtra.AadharIdNo);
                                            cell.AddComponentParameter(53, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.PartyExtra.AadharIdNo = value));
                                            cell.AddComponentParameter(54, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.PartyExtra.AadharIdNo));
                                            cell.CloseComponent();
                                            cell.AddMarkupContent(55, "\r\n                                    ");
                                            // For must point at the same member as the input's
                                            // ValueExpression. ValidationMessage looks up messages
                                            // by the field identifier built from that expression,
                                            // so a different path shows nothing.
                                            cell.OpenComponent<ValidationMessage<string>>(56);
                                            cell.AddAttribute(57, "style", "color:red;");
                                            cell.AddComponentParameter(58, "For", (Expression<Func<string>>)(() => partyMastModel.partyMast.PartyExtra.AadharIdNo));
                                            cell.CloseComponent();
                                        }));
                                        col.CloseComponent();
                                        col.AddMarkupContent(59, "\r\n                                ");
                                        col.OpenComponent<RadzenColumn>(60);
                                        col.AddComponentParameter(61, "Size", 12);
                                        col.AddComponentParameter(62, "SizeMD", 3);
                                        col.AddComponentParameter(63, "SizeSM", 3);
                                        col.AddAttribute(64, "ChildContent", (RenderFragment)(cell =>
                                        {
                                            cell.OpenComponent<RadzenButton>(65);
                                            cell.AddComponentParameter(66, "ButtonStyle", ButtonStyle.Primary);
                                            cell.AddComponentParameter(67, "Variant", Variant.Filled);
                                            cell.AddComponentParameter(68, "Text", "Generate OTP");
                                            // GenerateOTP receives the click's MouseEventArgs.
                                            // Because the callback is created with this as
                                            // receiver, the page re-renders when the handler
                                            // completes.
                                            cell.AddComponentParameter(69, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, GenerateOTP));
                                            // The same isBusy field drives this button, the OTP
                                            // Submit button and the form's Register button.
                                            // Setting it puts all three into their busy state at
                                            // once.
                                            cell.AddComponentParameter(70, "IsBusy", isBusy);
                                            cell.AddComponentParameter(71, "BusyText", "Generating");
                                            cell.CloseComponent();
                                        }));
                                        col.CloseComponent();
                                        col.AddMarkupContent(72, "\r\n                                ");
                                        col.OpenComponent<RadzenColumn>(73);
                                        col.AddComponentParameter(74, "Size", 12);
                                        col.AddComponentParameter(75, "SizeMD", 3);
                                        col.AddComponentParameter(76, "SizeSM", 3);
                                        col.AddAttribute(77, "ChildContent", (RenderFragment)(cell =>
                                        {
                                            cell.OpenComponent<RadzenTextBox>(78);
                                            // The L suffix makes the boxed value a long. Blazor
                                            // assigns component parameters by reflection, and a
                                            // boxed int cannot be stored into a long-typed
                                            // parameter. A plain 39 would fail when parameters are
                                            // set rather than at compile time.
                                            cell.AddComponentParameter(79, "MaxLength", 39L);
                                            cell.AddComponentParameter(80, "class", "txt");
                                            cell.AddComponentParameter(81, "Name", "OTP");
                                            // The OTP text box is enabled only while OTP equals 1.
                                            // Any other value, including no value, keeps it
                                            // disabled.
                                            cell.AddComponentParameter(82, "Disabled", OTP != 1);
                                            // The box appears only once FetchAadharRequest.OTP
                                            // holds a value. Because the box itself is the input
                                            // that writes to FetchAadharRequest.OTP, something
                                            // outside this box must set a non-null value first,
                                            // for example an empty string, before the user can
                                            // type.
                                            cell.AddComponentParameter(83, "Visible", FetchAadharRequest.OTP != null);
                                            cell.AddComponentParameter(84, "Placeholder", "Enter OTP here...");
                                            cell.AddComponentParameter(85, "Value", FetchAadharRequest.OTP);
                                            cell.AddComponentParameter(86, "ValueChanged", EventCallback.Factory.Create<string>(this, value => FetchAadharRequest.OTP = value));
                                            cell.AddComponentParameter(87, "ValueExpression", (Expression<Func<string>>)(() => FetchAadharRequest.OTP));
                                            cell.CloseComponent();
                                        }));
                                        col.CloseComponent();
                                        col.AddMarkupContent(88, "\r\n                                ");
                                        col.OpenComponent<RadzenColumn>(89);
                                        col.AddComponentParameter(90, "Size", 12);
                                        col.AddComponentParameter(91, "SizeMD", 2);
                                        col.AddComponentParameter(92, "SizeSM", 2);
                                        col.AddAttribute(93, "ChildContent", (RenderFragment)(cell =>
                                        {
                                            cell.OpenComponent<RadzenButton>(94);
                                            cell.AddComponentParameter(95, "ButtonStyle", ButtonStyle.Primary);
                                            cell.AddComponentParameter(96, "Text", "Submit");
                                            // SubmitOTP is wired like GenerateOTP: a click-only
                                            // handler with this as receiver. It is not the form's
                                            // Submit, so it does not trigger the EditContext
                                            // validation that OnSubmit depends on.
                                            cell.AddComponentParameter(97, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, SubmitOTP));
                                            cell.AddComponentParameter(98, "IsBusy", isBusy);
                                            cell.AddComponentParameter(99, "BusyText", "Submitting");
                                            // Shares the visibility rule of the OTP text box, so
                                            // the Submit button and the input appear and disappear
                                            // together.
                                            cell.AddComponentParameter(100, "Visible", FetchAadharRequest.OTP != null);
                                            cell.CloseComponent();
                                        }));
                                        col.CloseComponent();
                                    }));
                                    otpCard.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(101, "\r\n                        ");

                                // Name, parent and gender
                                stack.OpenComponent<RadzenRow>(102);
                                stack.AddAttribute(103, "ChildContent", (RenderFragment)(row =>
                                {
                                    // Three columns of width 4 per row at SM and MD make 4 + 4 + 4
                                    // = 12, giving three fields side by side. Size 12 stacks them
                                    // below SM. The same pattern repeats in most rows below.
                                    row.OpenComponent<RadzenColumn>(104);
                                    row.AddComponentParameter(105, "Size", 12);
                                    row.AddComponentParameter(106, "SizeMD", 4);
                                    row.AddComponentParameter(107, "SizeSM", 4);
                                    row.AddAttribute(108, "ChildContent", (RenderFragment)(col =>
                                    {
                                        // Component names the input the label is for. The required
                                        // marker in the label text is display only; whether the
                                        // field is required is decided by the validator, not by
                                        // the label.
                                        col.OpenComponent<RadzenLabel>(109);
                                        col.AddComponentParameter(110, "Component", "Name");
                                        col.AddComponentParameter(111, "class", "lbl");
                                        col.AddComponentParameter(112, "Text", "Name* :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(113, "\r\n                                ");
                                        // Plain text binding to partyMast.Name using the standard
                                        // Value/ValueChanged/ValueExpression triple, so the
                                        // validator can attach messages to this field.
                                        col.OpenComponent<RadzenTextBox>(114);
                                        col.AddComponentParameter(115, "class", "txt");
                                        col.AddComponentParameter(116, "Name", "Name");
                                        col.AddComponentParameter(117, "Value", partyMastModel.partyMast.Name);
                                        col.AddComponentParameter(118, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.Name = value));
                                        col.AddComponentParameter(119, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.Name));
                                        col.CloseComponent();
                                        col.AddMarkupContent(120, "\r\n\r\n                                ");
                                        // The ValidationMessage is wrapped in a span element
                                        // opened and closed around it. The span adds an inline
                                        // container without changing which messages are shown.
                                        col.OpenElement(121, "span");
                                        col.OpenComponent<ValidationMessage<string>>(122);
                                        col.AddAttribute(123, "style", "color:red;");
                                        col.AddComponentParameter(124, "For", (Expression<Func<string>>)(() => partyMastModel.partyMast.Name));
                                        col.CloseComponent();
                                        col.CloseElement();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(125, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(126);
                                    row.AddComponentParameter(127, "Size", 12);
                                    row.AddComponentParameter(128, "SizeMD", 4);
                                    row.AddComponentParameter(129, "SizeSM", 4);
                                    row.AddComponentParameter(130, "SizeLG", 4);
                                    row.AddAttribute(131, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(132);
                                        col.AddComponentParameter(133, "Component", "Parent Name");
                                        col.AddComponentParameter(134, "class", "lbl");
                                        col.AddComponentParameter(135, "Text", "Parent Name* :");
                                        col.AddComponentParameter(136, "Style", "width:100%");
                                        col.CloseComponent();
                                        col.AddMarkupContent(137, "\r\n                                ");
                                        // ValueProperty and TextProperty are property names looked
                                        // up by reflection on each RelationList item. StrCode
                                        // becomes the stored value in partyMast.Prelation and
                                        // PLCodeName is what the user sees. A rename in the item
                                        // type breaks this only at runtime.
                                        col.OpenComponent<RadzenDropDown<string>>(138);
                                        col.AddComponentParameter(139, "Data", RelationList);
                                        // The relation dropdown takes 20% of the column and the
                                        // parent-name text box below takes 78%, so the two share
                                        // one line inside the column.
                                        col.AddComponentParameter(140, "Style", "width:20%; border-radius:3px;");
                                        col.AddComponentParameter(141, "ValueProperty", "StrCode");
                                        col.AddComponentParameter(142, "TextProperty", "PLCodeName");
                                        col.AddComponentParameter(143, "Disabled", false);
                                        col.AddComponentParameter(144, "Value", partyMastModel.partyMast.Prelation);
                                        col.AddComponentParameter(145, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.Prelation = value));
                                        col.AddComponentParameter(146, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.Prelation));
                                        col.CloseComponent();
                                        col.AddMarkupContent(147, "\r\n                                ");
                                        col.OpenComponent<ValidationMessage<string>>(148);
                                        col.AddAttribute(149, "style", "color:red;");
                                        col.AddComponentParameter(150, "For", (Expression<Func<string>>)(() => partyMastModel.partyMast.Prelation));
                                        col.CloseComponent();
                                        col.AddMarkupContent(151, "\r\n                                ");
                                        // The parent name itself goes to partyMast.Pname, with its
                                        // own ValidationMessage below. The relation choice and the
                                        // name are validated separately.
                                        col.OpenComponent<RadzenTextBox>(152);
                                        col.AddComponentParameter(153, "Style", "width: 78%;border-radius:3px;");
                                        col.AddComponentParameter(154, "Name", "Name");
                                        col.AddComponentParameter(155, "Disabled", false);
                                        col.AddComponentParameter(156, "Value", partyMastModel.partyMast.Pname);
                                        col.AddComponentParameter(157, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.Pname = value));
                                        col.AddComponentParameter(158, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.Pname));
                                        col.CloseComponent();
                                        col.AddMarkupContent(159, "\r\n                                ");
                                        col.OpenElement(160, "span");
                                        col.OpenComponent<ValidationMessage<string>>(161);
                                        col.AddAttribute(162, "style", "color:red;");
                                        col.AddComponentParameter(163, "For", (Expression<Func<string>>)(() => partyMastModel.partyMast.Pname));
                                        col.CloseComponent();
                                        col.CloseElement();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(164, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(165);
                                    row.AddComponentParameter(166, "Size", 12);
                                    row.AddComponentParameter(167, "SizeMD", 4);
                                    row.AddComponentParameter(168, "SizeSM", 4);
                                    row.AddAttribute(169, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(170);
                                        col.AddComponentParameter(171, "Component", "Gender");
                                        col.AddComponentParameter(172, "class", "lbl");
                                        col.AddComponentParameter(173, "Text", "Gender* :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(174, "\r\n                                ");
                                        // Gender choices come from GenderList using the same
                                        // StrCode and PLCodeName item shape as the relation list.
                                        // The chosen code is stored in partyMast.sex.
                                        col.OpenComponent<RadzenDropDown<string>>(175);
                                        col.AddComponentParameter(176, "class", "txt");
                                        col.AddComponentParameter(177, "Data", GenderList);
                                        col.AddComponentParameter(178, "ValueProperty", "StrCode");
                                        col.AddComponentParameter(179, "TextProperty", "PLCodeName");
                                        // Same rule as the Aadhar fields: the dropdown is only
                                        // editable when Id equals "-1".
                                        col.AddComponentParameter(180, "Disabled", Id != "-1");
                                        col.AddComponentParameter(181, "Value", partyMastModel.partyMast.sex);
                                        col.AddComponentParameter(182, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.sex = value));
                                        col.AddComponentParameter(183, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.sex));
                                        col.CloseComponent();
                                        col.AddMarkupContent(184, "\r\n                                ");
                                        col.OpenComponent<ValidationMessage<string>>(185);
                                        col.AddAttribute(186, "style", "color:red;");
                                        col.AddComponentParameter(187, "For", (Expression<Func<string>>)(() => partyMastModel.partyMast.sex));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(188, "\r\n                        ");

                                // Mobile, ID number and occupation
                                stack.OpenComponent<RadzenRow>(189);
                                stack.AddAttribute(190, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(191);
                                    row.AddComponentParameter(192, "Size", 12);
                                    row.AddComponentParameter(193, "SizeMD", 4);
                                    row.AddComponentParameter(194, "SizeSM", 4);
                                    row.AddAttribute(195, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(196);
                                        col.AddComponentParameter(197, "Component", "MobileNo");
                                        col.AddComponentParameter(198, "class", "lbl");
                                        col.AddComponentParameter(199, "Text", "Mobile No.* :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(200, "\r\n                                ");
                                        // Mobile number is stored as a string but entered through
                                        // a numeric control without up and down arrows, so the
                                        // input accepts numbers while the model keeps text.
                                        col.OpenComponent<RadzenNumeric<string>>(201);
                                        col.AddComponentParameter(202, "ShowUpDown", false);
                                        col.AddComponentParameter(203, "class", "txt");
                                        col.AddComponentParameter(204, "Value", partyMastModel.partyMast.MobileNo);
                                        col.AddComponentParameter(205, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.MobileNo = value));
                                        col.AddComponentParameter(206, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.MobileNo));
                                        col.CloseComponent();
                                        col.AddMarkupContent(207, "\r\n                                ");
                                        col.OpenComponent<ValidationMessage<string>>(208);
                                        col.AddAttribute(209, "style", "color:red;");
                                        col.AddComponentParameter(210, "For", (Expression<Func<string>>)(() => partyMastModel.partyMast.MobileNo));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(211, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(212);
                                    row.AddComponentParameter(213, "Size", 12);
                                    row.AddComponentParameter(214, "SizeMD", 4);
                                    row.AddComponentParameter(215, "SizeSM", 4);
                                    row.AddAttribute(216, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(217);
                                        col.AddComponentParameter(218, "Component", "AadharNo");
                                        col.AddComponentParameter(219, "class", "lbl");
                                        col.AddComponentParameter(220, "Text", "Aadhar No.* :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(221, "\r\n                                ");
                                        // This input is bound to the same PartyExtra.AadharIdNo
                                        // member as the one in the OTP card. An edit in either
                                        // updates the one model value, and both ValidationMessages
                                        // read the same field's messages.
                                        col.OpenComponent<RadzenNumeric<string>>(222);
                                        col.AddComponentParameter(223, "ShowUpDown", false);
                                        col.AddComponentParameter(224, "class", "txt");
                                        col.AddComponentParameter(225, "Disabled", Id != "-1");
                                        col.AddComponentParameter(226, "Value", partyMastModel.partyMast.PartyExtra.AadharIdNo);
                                        col.AddComponentParameter(227, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.PartyExtra.AadharIdNo = value));
                                        col.AddComponentParameter(228, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.PartyExtra.AadharIdNo));
                                        col.CloseComponent();
                                        col.AddMarkupContent(229, "\r\n\r\n                                ");
                                        col.OpenComponent<ValidationMessage<string>>(230);
                                        col.AddAttribute(231, "style", "color:red;");
                                        col.AddComponentParameter(232, "For", (Expression<Func<string>>)(() => partyMastModel.partyMast.PartyExtra.AadharIdNo));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(233, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(234);
                                    row.AddComponentParameter(235, "Size", 12);
                                    row.AddComponentParameter(236, "SizeMD", 4);
                                    row.AddComponentParameter(237, "SizeSM", 4);
                                    row.AddAttribute(238, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(239);
                                        col.AddComponentParameter(240, "Component", "Occupations");
                                        col.AddComponentParameter(241, "class", "lbl");
                                        col.AddComponentParameter(242, "Text", "Occupation :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(243, "\r\n                                ");
                                        // AllowClear lets the user empty the selection, which
                                        // writes a null value into partyMast.OccupationId. No
                                        // ValidationMessage is attached, so a validator rule on
                                        // this field would not show its message here.
                                        col.OpenComponent<RadzenDropDown<string>>(244);
                                        col.AddComponentParameter(245, "AllowClear", true);
                                        col.AddComponentParameter(246, "AllowFiltering", true);
                                        col.AddComponentParameter(247, "class", "txt");
                                        col.AddComponentParameter(248, "Data", GetOccupationList);
                                        // The stored value is the item's AllMastId and the shown
                                        // text is its Name, both looked up by reflection on the
                                        // items of GetOccupationList.
                                        col.AddComponentParameter(249, "ValueProperty", "AllMastId");
                                        col.AddComponentParameter(250, "TextProperty", "Name");
                                        // With filtering on, typed text is matched against the
                                        // item text ignoring case, so typing "abc" also finds an
                                        // item named "ABC".
                                        col.AddComponentParameter(251, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                                        col.AddComponentParameter(252, "Value", partyMastModel.partyMast.OccupationId);
                                        col.AddComponentParameter(253, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.OccupationId = value));
                                        col.AddComponentParameter(254, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.OccupationId));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(255, "\r\n                        ");

                                // Address lines
                                stack.OpenComponent<RadzenRow>(256);
                                stack.AddAttribute(257, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(258);
                                    row.AddComponentParameter(259, "Size", 12);
                                    row.AddComponentParameter(260, "SizeMD", 4);
                                    row.AddComponentParameter(261, "SizeSM", 4);
                                    row.AddAttribute(262, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(263);
                                        col.AddComponentParameter(264, "Component", "Add1");
                                        col.AddComponentParameter(265, "class", "lbl");
                                        col.AddComponentParameter(266, "Text", "Address1* :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(267, "\r\n                                ");
                                        col.OpenComponent<RadzenTextBox>(268);
                                        col.AddComponentParameter(269, "MaxLength", 39L);
                                        col.AddComponentParameter(270, "class", "txt");
                                        col.AddComponentParameter(271, "Name", "Address");
                                        col.AddComponentParameter(272, "Placeholder", "House No, Building name, Landmark");
                                        col.AddComponentParameter(273, "Value", partyMastModel.partyMast.Add1);
                                        col.AddComponentParameter(274, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.Add1 = value));
                                        col.AddComponentParameter(275, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.Add1));
                                        col.CloseComponent();
                                        col.AddMarkupContent(276, "\r\n                                ");
                                        col.OpenElement(277, "span");
                                        col.OpenComponent<ValidationMessage<string>>(278);
                                        col.AddAttribute(279, "style", "color:red;");
                                        col.AddComponentParameter(280, "For", (Expression<Func<string>>)(() => partyMastModel.partyMast.Add1));
                                        col.CloseComponent();
                                        col.CloseElement();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(281, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(282);
                                    row.AddComponentParameter(283, "Size", 12);
                                    row.AddComponentParameter(284, "SizeMD", 8);
                                    row.AddComponentParameter(285, "SizeSM", 8);
                                    row.AddAttribute(286, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(287);
                                        col.AddComponentParameter(288, "Component", "Add2");
                                        col.AddComponentParameter(289, "class", "lbl");
                                        col.AddComponentParameter(290, "Text", "Address2 :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(291, "\r\n                                ");
                                        col.OpenComponent<RadzenTextBox>(292);
                                        col.AddComponentParameter(293, "MaxLength", 39L);
                                        col.AddComponentParameter(294, "class", "txt");
                                        col.AddComponentParameter(295, "Name", "Address");
                                        col.AddComponentParameter(296, "Placeholder", "Street, Area, Locality");
                                        col.AddComponentParameter(297, "Value", partyMastModel.partyMast.Add2);
                                        col.AddComponentParameter(298, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.Add2 = value));
                                        col.AddComponentParameter(299, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.Add2));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(300, "\r\n                        ");

                                // Country, state and district
                                stack.OpenComponent<RadzenRow>(301);
                                stack.AddAttribute(302, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(303);
                                    row.AddComponentParameter(304, "Size", 12);
                                    row.AddComponentParameter(305, "SizeMD", 4);
                                    row.AddComponentParameter(306, "SizeSM", 4);
                                    row.AddAttribute(307, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(308);
                                        col.AddComponentParameter(309, "class", "lbl");
                                        col.AddComponentParameter(310, "Component", "Country");
                                        col.AddComponentParameter(311, "style", "width: 100%");
                                        col.AddComponentParameter(312, "Text", "Country :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(313, "\r\n                                ");
                                        // Unlike most inputs, the country, state and district
                                        // dropdowns bind to page fields, CountryId, StateId and
                                        // DistrictId, rather than to partyMast. Copying these into
                                        // the model has to happen in the handlers or on submit.
                                        // There is no ValidationMessage for country or state.
                                        col.OpenComponent<RadzenDropDown<string>>(314);
                                        col.AddComponentParameter(315, "AllowClear", true);
                                        col.AddComponentParameter(316, "AllowFiltering", true);
                                        col.AddComponentParameter(317, "class", "w-100 txt");
                                        // Value is given without a ValueExpression, so this
                                        // dropdown has no field identifier in the EditContext and
                                        // takes no part in field-level validation.
                                        col.AddComponentParameter(318, "Value", CountryId);
                                        col.AddComponentParameter(319, "Data", GetCountryList);
                                        col.AddComponentParameter(320, "ValueProperty", "CountryId");
                                        col.AddComponentParameter(321, "TextProperty", "PlaceName");
                                        // Once CountryId holds any value the dropdown is disabled.
                                        // The user can pick a country only while it is still null;
                                        // the same test also locks the state dropdown.
                                        col.AddComponentParameter(322, "Disabled", CountryId != null);
                                        col.AddComponentParameter(323, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                                        // Selections go through OnCountryValueChanged instead of a
                                        // direct assignment. The handler receives the new string
                                        // and is responsible for storing it, and for anything that
                                        // depends on it such as the state list.
                                        col.AddComponentParameter(324, "ValueChanged", EventCallback.Factory.Create<string>(this, OnCountryValueChanged));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(325, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(326);
                                    row.AddComponentParameter(327, "Size", 12);
                                    row.AddComponentParameter(328, "SizeMD", 4);
                                    row.AddComponentParameter(329, "SizeSM", 4);
                                    row.AddAttribute(330, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(331);
                                        col.AddComponentParameter(332, "class", "lbl");
                                        col.AddComponentParameter(333, "Component", "State");
                                        col.AddComponentParameter(334, "style", "width: 100%; top:inherit");
                                        col.AddComponentParameter(335, "Text", "State :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(336, "\r\n                                ");
                                        // Data comes from GetStateList and the selected item's
                                        // StateId is passed to OnStateValueChanged. As with
                                        // country, the handler is the only place the choice is
                                        // stored.
                                        col.OpenComponent<RadzenDropDown<string>>(337);
                                        col.AddComponentParameter(338, "class", "w-100 txt");
                                        col.AddComponentParameter(339, "Data", GetStateList);
                                        col.AddComponentParameter(340, "Value", StateId);
                                        col.AddComponentParameter(341, "ValueChanged", EventCallback.Factory.Create<string>(this, OnStateValueChanged));
                                        col.AddComponentParameter(342, "ValueProperty", "StateId");
                                        col.AddComponentParameter(343, "TextProperty", "PlaceName");
                                        col.AddComponentParameter(344, "AllowClear", true);
                                        col.AddComponentParameter(345, "AllowFiltering", true);
                                        col.AddComponentParameter(346, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                                        // Uses CountryId, not StateId, as its lock. When a country
                                        // is set, both the country and the state dropdowns are
                                        // disabled together.
                                        col.AddComponentParameter(347, "Disabled", CountryId != null);
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(348, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(349);
                                    row.AddComponentParameter(350, "Size", 12);
                                    row.AddComponentParameter(351, "SizeMD", 4);
                                    row.AddComponentParameter(352, "SizeSM", 4);
                                    row.AddAttribute(353, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(354);
                                        col.AddComponentParameter(355, "class", "lbl");
                                        col.AddComponentParameter(356, "Component", "District");
                                        col.AddComponentParameter(357, "style", "width: 100%");
                                        col.AddComponentParameter(358, "Text", "District* :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(359, "\r\n                                ");
                                        col.OpenComponent<RadzenDropDown<string>>(360);
                                        col.AddComponentParameter(361, "class", "w-100 txt");
                                        col.AddComponentParameter(362, "Data", GetDistrictList);
                                        // This dropdown has both Change and ValueChanged.
                                        // ValueChanged stores the selection into DistrictId, and
                                        // Change passes the same selection as an object to
                                        // OnDistrictValueChanged for any follow-up work.
                                        col.AddComponentParameter(363, "Change", EventCallback.Factory.Create<object>(this, OnDistrictValueChanged));
                                        // The district and taluk dropdowns are both disabled when
                                        // Sdid equals "2"; for any other Sdid value they are
                                        // editable.
                                        col.AddComponentParameter(364, "Disabled", Sdid == "2");
                                        col.AddComponentParameter(365, "ValueProperty", "DistrictId");
                                        col.AddComponentParameter(366, "TextProperty", "PlaceName");
                                        col.AddComponentParameter(367, "AllowClear", true);
                                        col.AddComponentParameter(368, "AllowFiltering", true);
                                        col.AddComponentParameter(369, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                                        col.AddComponentParameter(370, "Value", DistrictId);
                                        // The DistrictId binding has a ValueExpression, so it is
                                        // registered with the EditContext even though no
                                        // ValidationMessage for it is rendered here.
                                        col.AddComponentParameter(371, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DistrictId = value));
                                        col.AddComponentParameter(372, "ValueExpression", (Expression<Func<string>>)(() => DistrictId));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(373, "\r\n                        ");

                                // Taluk, village, post, pin code and e-mail
                                stack.OpenComponent<RadzenRow>(374);
                                stack.AddAttribute(375, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(376);
                                    row.AddComponentParameter(377, "Size", 12);
                                    row.AddComponentParameter(378, "SizeMD", 4);
                                    row.AddComponentParameter(379, "SizeSM", 4);
                                    row.AddAttribute(380, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(381);
                                        col.AddComponentParameter(382, "class", "lbl");
                                        col.AddComponentParameter(383, "Component", "Taluk");
                                        col.AddComponentParameter(384, "style", "width: 100%; top:inherit");
                                        col.AddComponentParameter(385, "Text", "Taluk* :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(386, "\r\n\r\n                                ");
                                        col.OpenComponent<RadzenDropDown<string>>(387);
                                        col.AddComponentParameter(388, "class", "w-100 txt");
                                        col.AddComponentParameter(389, "Data", GetTalukList);
                                        // Same pair of callbacks as district: ValueChanged stores
                                        // TalukId and Change passes the selection to
                                        // OnTalukValueChanged.
                                        col.AddComponentParameter(390, "Change", EventCallback.Factory.Create<object>(this, OnTalukValueChanged));
                                        col.AddComponentParameter(391, "Disabled", Sdid == "2");
                                        col.AddComponentParameter(392, "ValueProperty", "TalukId");
                                        col.AddComponentParameter(393, "TextProperty", "PlaceName");
                                        col.AddComponentParameter(394, "AllowClear", true);
                                        col.AddComponentParameter(395, "AllowFiltering", true);
                                        col.AddComponentParameter(396, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                                        col.AddComponentParameter(397, "Value", TalukId);
                                        col.AddComponentParameter(398, "ValueChanged", EventCallback.Factory.Create<string>(this, value => TalukId = value));
                                        col.AddComponentParameter(399, "ValueExpression", (Expression<Func<string>>)(() => TalukId));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(400, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(401);
                                    row.AddComponentParameter(402, "Size", 12);
                                    row.AddComponentParameter(403, "SizeMD", 4);
                                    row.AddComponentParameter(404, "SizeSM", 4);
                                    // Visible is false on the column and on its label and
                                    // dropdown, so no village field is displayed. The dropdown's
                                    // bindings to partyMast.VillageId and OnVillageValueChanged
                                    // remain part of the tree definition.
                                    row.AddComponentParameter(405, "Visible", false);
                                    row.AddAttribute(406, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(407);
                                        col.AddComponentParameter(408, "class", "lbl");
                                        col.AddComponentParameter(409, "Component", "Village");
                                        col.AddComponentParameter(410, "style", "width: 100%");
                                        col.AddComponentParameter(411, "Text", "Village* :");
                                        col.AddComponentParameter(412, "id", "RdVillageId");
                                        col.AddComponentParameter(413, "Visible", false);
                                        col.CloseComponent();
                                        col.AddMarkupContent(414, "\r\n\r\n                                ");
                                        col.OpenComponent<RadzenDropDown<string>>(415);
                                        col.AddComponentParameter(416, "class", "w-100 txt");
                                        col.AddComponentParameter(417, "Data", GetVillageList);
                                        col.AddComponentParameter(418, "Value", partyMastModel.partyMast.VillageId);
                                        col.AddComponentParameter(419, "ValueChanged", EventCallback.Factory.Create<string>(this, OnVillageValueChanged));
                                        col.AddComponentParameter(420, "Visible", false);
                                        col.AddComponentParameter(421, "ValueProperty", "VillageId");
                                        col.AddComponentParameter(422, "TextProperty", "PlaceName");
                                        col.AddComponentParameter(423, "AllowClear", true);
                                        col.AddComponentParameter(424, "AllowFiltering", true);
                                        col.AddComponentParameter(425, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                                        // The village dropdown is disabled whenever TalukId is
                                        // non-null.
                                        col.AddComponentParameter(426, "Disabled", TalukId != null);
                                        col.CloseComponent();
                                        col.AddMarkupContent(427, "\r\n                                ");
                                        col.OpenComponent<ValidationMessage<string>>(428);
                                        col.AddAttribute(429, "style", "color:red;");
                                        col.AddComponentParameter(430, "For", (Expression<Func<string>>)(() => partyMastModel.partyMast.VillageId));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(431, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(432);
                                    row.AddComponentParameter(433, "Size", 12);
                                    row.AddComponentParameter(434, "SizeMD", 4);
                                    row.AddComponentParameter(435, "SizeSM", 4);
                                    row.AddComponentParameter(436, "Visible", false);
                                    row.AddAttribute(437, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(438);
                                        col.AddComponentParameter(439, "class", "lbl");
                                        col.AddComponentParameter(440, "Component", "Post/Pincode");
                                        col.AddComponentParameter(441, "style", "width: 100%");
                                        col.AddComponentParameter(442, "Text", "Post :");
                                        col.AddComponentParameter(443, "Visible", false);
                                        col.CloseComponent();
                                        col.AddMarkupContent(444, "\r\n\r\n                                ");
                                        // The post and pin code dropdowns both read GetPostList.
                                        // They differ only in ValueProperty and TextProperty, so
                                        // one item supplies its Post to partyMast.Post and its
                                        // PinCode to partyMast.PinCode. Both columns are passed
                                        // Visible false.
                                        col.OpenComponent<RadzenDropDown<string>>(445);
                                        col.AddComponentParameter(446, "class", "w-100 txt");
                                        col.AddComponentParameter(447, "Data", GetPostList);
                                        col.AddComponentParameter(448, "Visible", false);
                                        col.AddComponentParameter(449, "ValueProperty", "Post");
                                        col.AddComponentParameter(450, "TextProperty", "Post");
                                        col.AddComponentParameter(451, "AllowClear", true);
                                        col.AddComponentParameter(452, "AllowFiltering", true);
                                        col.AddComponentParameter(453, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                                        col.AddComponentParameter(454, "Value", partyMastModel.partyMast.Post);
                                        col.AddComponentParameter(455, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.Post = value));
                                        col.AddComponentParameter(456, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.Post));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(457, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(458);
                                    row.AddComponentParameter(459, "Size", 12);
                                    row.AddComponentParameter(460, "SizeMD", 4);
                                    row.AddComponentParameter(461, "SizeSM", 4);
                                    row.AddComponentParameter(462, "Visible", false);
                                    row.AddAttribute(463, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(464);
                                        col.AddComponentParameter(465, "class", "lbl");
                                        col.AddComponentParameter(466, "Component", "PinCode");
                                        col.AddComponentParameter(467, "style", "width: 100%");
                                        col.AddComponentParameter(468, "Text", "PinCode :");
                                        col.AddComponentParameter(469, "Visible", false);
                                        col.CloseComponent();
                                        col.AddMarkupContent(470, "\r\n\r\n                                ");
                                        // Same list as the post dropdown but keyed and labelled by
                                        // PinCode, writing partyMast.PinCode.
                                        col.OpenComponent<RadzenDropDown<string>>(471);
                                        col.AddComponentParameter(472, "class", "w-100 txt");
                                        col.AddComponentParameter(473, "Data", GetPostList);
                                        col.AddComponentParameter(474, "Visible", false);
                                        col.AddComponentParameter(475, "ValueProperty", "PinCode");
                                        col.AddComponentParameter(476, "TextProperty", "PinCode");
                                        col.AddComponentParameter(477, "AllowClear", true);
                                        col.AddComponentParameter(478, "AllowFiltering", true);
                                        col.AddComponentParameter(479, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                                        col.AddComponentParameter(480, "Value", partyMastModel.partyMast.PinCode);
                                        col.AddComponentParameter(481, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.PinCode = value));
                                        col.AddComponentParameter(482, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.PinCode));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(483, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(484);
                                    row.AddComponentParameter(485, "Size", 12);
                                    // Width 8 next to the taluk column's 4 fills the 12 grid units
                                    // at SM and MD, because the village, post and pin code columns
                                    // between them are hidden.
                                    row.AddComponentParameter(486, "SizeMD", 8);
                                    row.AddComponentParameter(487, "SizeSM", 8);
                                    row.AddAttribute(488, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(489);
                                        col.AddComponentParameter(490, "class", "lbl");
                                        col.AddComponentParameter(491, "Component", "Email");
                                        col.AddComponentParameter(492, "style", "width: 100%");
                                        col.AddComponentParameter(493, "Text", "Email Id* :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(494, "\r\n                                ");
                                        // Email uses the standard binding triple with a
                                        // ValidationMessage. Any format checking is left to the
                                        // validator attached to the EditContext.
                                        col.OpenComponent<RadzenTextBox>(495);
                                        col.AddComponentParameter(496, "class", "txt");
                                        col.AddComponentParameter(497, "Name", "Email");
                                        col.AddComponentParameter(498, "Value", partyMastModel.partyMast.Email);
                                        col.AddComponentParameter(499, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.Email = value));
                                        col.AddComponentParameter(500, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.Email));
                                        col.CloseComponent();
                                        col.AddMarkupContent(501, "\r\n                                ");
                                        col.OpenElement(502, "span");
                                        col.OpenComponent<ValidationMessage<string>>(503);
                                        col.AddAttribute(504, "style", "color:red;");
                                        col.AddComponentParameter(505, "For", (Expression<Func<string>>)(() => partyMastModel.partyMast.Email));
                                        col.CloseComponent();
                                        col.CloseElement();
                                    }));
                                    row.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(506, "\r\n                        ");

                                // Photo
                                stack.OpenComponent<RadzenRow>(507);
                                stack.AddAttribute(508, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(509);
                                    row.AddComponentParameter(510, "Size", 12);
                                    row.AddComponentParameter(511, "SizeMD", 12);
                                    row.AddComponentParameter(512, "SizeSM", 12);
                                    row.AddAttribute(513, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(514);
                                        col.AddComponentParameter(515, "class", "lbl");
                                        col.AddComponentParameter(516, "Component", "AddPhoto");
                                        col.AddComponentParameter(517, "style", "width: 100%");
                                        col.AddComponentParameter(518, "Text", "Photo :");
                                        col.CloseComponent();
                                        col.AddMarkupContent(519, "\r\n                                ");
                                        // RadzenFileInput with a string value delivers the chosen
                                        // file as a string held in ImageDataAsString. The value is
                                        // stored in a page field, not in partyMast, and has no
                                        // ValidationMessage.
                                        col.OpenComponent<RadzenFileInput<string>>(520);
                                        col.AddComponentParameter(521, "class", "w-100 txt");
                                        col.AddComponentParameter(522, "Value", ImageDataAsString);
                                        col.AddComponentParameter(523, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ImageDataAsString = value));
                                        col.AddComponentParameter(524, "ValueExpression", (Expression<Func<string>>)(() => ImageDataAsString));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                }));
                                stack.CloseComponent();

                                // Community details
                                if (Sdid != "1")
                                {
                                    // The whole community row is rendered only when Sdid is not
                                    // "1". Its frames carry fixed sequence numbers, so when the
                                    // condition flips the diff sees the row added or removed
                                    // without disturbing the plan row that follows.
                                    stack.OpenComponent<RadzenRow>(525);
                                    stack.AddAttribute(526, "ChildContent", (RenderFragment)(row =>
                                    {
                                        row.OpenComponent<RadzenColumn>(527);
                                        row.AddComponentParameter(528, "Size", 12);
                                        row.AddComponentParameter(529, "SizeMD", 4);
                                        row.AddComponentParameter(530, "SizeSM", 4);
                                        row.AddAttribute(531, "ChildContent", (RenderFragment)(col =>
                                        {
                                            col.OpenComponent<RadzenLabel>(532);
                                            col.AddComponentParameter(533, "class", "lbl");
                                            col.AddComponentParameter(534, "Component", "Valaya");
                                            col.AddComponentParameter(535, "style", "width: 100%");
                                            col.AddComponentParameter(536, "Text", "Valaya :");
                                            col.AddComponentParameter(537, "Visible", true);
                                            col.CloseComponent();
                                            col.AddMarkupContent(538, "\r\n                                    ");
                                            col.OpenComponent<RadzenDropDown<string>>(539);
                                            col.AddComponentParameter(540, "class", "w-100 txt");
                                            // Valaya choices come from ValayaList with AllMastId
                                            // as value. The selection is written into
                                            // partyMast.AreaId by ValueChanged and also passed to
                                            // OnValayaChange through Change.
                                            col.AddComponentParameter(541, "Data", ValayaList);
                                            col.AddComponentParameter(542, "Visible", true);
                                            col.AddComponentParameter(543, "Change", EventCallback.Factory.Create<object>(this, OnValayaChange));
                                            col.AddComponentParameter(544, "ValueProperty", "AllMastId");
                                            col.AddComponentParameter(545, "TextProperty", "Name");
                                            col.AddComponentParameter(546, "AllowClear", true);
                                            col.AddComponentParameter(547, "AllowFiltering", true);
                                            col.AddComponentParameter(548, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                                            col.AddComponentParameter(549, "Value", partyMastModel.partyMast.AreaId);
                                            col.AddComponentParameter(550, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.AreaId = value));
                                            col.AddComponentParameter(551, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.AreaId));
                                            col.CloseComponent();
                                        }));
                                        row.CloseComponent();
                                        row.AddMarkupContent(552, "\r\n                                ");
                                        row.OpenComponent<RadzenColumn>(553);
                                        row.AddComponentParameter(554, "Size", 12);
                                        row.AddComponentParameter(555, "SizeMD", 4);
                                        row.AddComponentParameter(556, "SizeSM", 4);
                                        row.AddAttribute(557, "ChildContent", (RenderFragment)(col =>
                                        {
                                            col.OpenComponent<RadzenLabel>(558);
                                            col.AddComponentParameter(559, "class", "lbl");
                                            col.AddComponentParameter(560, "Component", "Name");
                                            col.AddComponentParameter(561, "style", "width: 100%");
                                            col.AddComponentParameter(562, "Text", "Mutt :");
                                            col.CloseComponent();
                                            col.AddMarkupContent(563, "\r\n                                    ");
                                            // Mutt options come from MuttData and the chosen
                                            // AllMastId is stored in partyMast.GroupSupId.
                                            col.OpenComponent<RadzenDropDown<string>>(564);
                                            col.AddComponentParameter(565, "class", "w-100 txt");
                                            col.AddComponentParameter(566, "Data", MuttData);
                                            col.AddComponentParameter(567, "ValueProperty", "AllMastId");
                                            col.AddComponentParameter(568, "TextProperty", "Name");
                                            col.AddComponentParameter(569, "AllowClear", true);
                                            col.AddComponentParameter(570, "AllowFiltering", true);
                                            col.AddComponentParameter(571, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                                            col.AddComponentParameter(572, "Value", partyMastModel.partyMast.GroupSupId);
                                            col.AddComponentParameter(573, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.GroupSupId = value));
                                            col.AddComponentParameter(574, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.GroupSupId));
                                            col.CloseComponent();
                                        }));
                                        row.CloseComponent();
                                        row.AddMarkupContent(575, "\r\n                                ");
                                        row.OpenComponent<RadzenColumn>(576);
                                        row.AddComponentParameter(577, "Size", 12);
                                        row.AddComponentParameter(578, "SizeMD", 4);
                                        row.AddComponentParameter(579, "SizeSM", 4);
                                        row.AddAttribute(580, "ChildContent", (RenderFragment)(col =>
                                        {
                                            col.OpenComponent<RadzenLabel>(581);
                                            col.AddComponentParameter(582, "class", "lbl");
                                            col.AddComponentParameter(583, "Component", "Parent Name");
                                            col.AddComponentParameter(584, "style", "width: 100%");
                                            col.AddComponentParameter(585, "Text", "Gotra :");
                                            col.CloseComponent();
                                            col.AddMarkupContent(586, "\r\n                                    ");
                                            // The Gotra dropdown sets neither AllowClear nor
                                            // AllowFiltering. Once chosen, the value in
                                            // partyMast.CategoryId can be changed but not emptied
                                            // through this control, and the list cannot be
                                            // searched.
                                            col.OpenComponent<RadzenDropDown<string>>(587);
                                            col.AddComponentParameter(588, "class", "w-100 txt");
                                            col.AddComponentParameter(589, "Data", GotraData);
                                            col.AddComponentParameter(590, "ValueProperty", "AllMastId");
                                            col.AddComponentParameter(591, "TextProperty", "Name");
                                            col.AddComponentParameter(592, "Value", partyMastModel.partyMast.CategoryId);
                                            col.AddComponentParameter(593, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.CategoryId = value));
                                            col.AddComponentParameter(594, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.CategoryId));
                                            col.CloseComponent();
                                        }));
                                        row.CloseComponent();
                                    }));
                                    stack.CloseComponent();
                                }

                                // Plan and payment mode
                                stack.OpenComponent<RadzenRow>(595);
                                stack.AddAttribute(596, "ChildContent", (RenderFragment)(row =>
                                {
                                    // The Kulanama column is added only when Sdid is not "1". With
                                    // it the row carries 4 + 4 + 4 + 4 = 16 grid units at SM and
                                    // MD instead of 12. Without it, Sdid equal to "1", the plan,
                                    // payment and spacer columns fill exactly 12.
                                    if (Sdid != "1")
                                    {
                                        row.OpenComponent<RadzenColumn>(597);
                                        row.AddComponentParameter(598, "Size", 12);
                                        row.AddComponentParameter(599, "SizeMD", 4);
                                        row.AddComponentParameter(600, "SizeSM", 4);
                                        row.AddAttribute(601, "ChildContent", (RenderFragment)(col =>
                                        {
                                            col.OpenComponent<RadzenLabel>(602);
                                            col.AddComponentParameter(603, "class", "lbl");
                                            col.AddComponentParameter(604, "Component", "Name");
                                            col.AddComponentParameter(605, "style", "width: 100%");
                                            col.AddComponentParameter(606, "Text", "Kulanama :");
                                            col.CloseComponent();
                                            col.AddMarkupContent(607, "\r\n\r\n                                    ");
                                            col.OpenComponent<RadzenTextBox>(608);
                                            col.AddComponentParameter(609, "class", "txt");
                                            col.AddComponentParameter(610, "Name", "Name");
                                            // A free-text box writes into partyMast.OrgSaluteId,
                                            // so whatever the user types is stored as that field's
                                            // value.
                                            col.AddComponentParameter(611, "Value", partyMastModel.partyMast.OrgSaluteId);
                                            col.AddComponentParameter(612, "ValueChanged", EventCallback.Factory.Create<string>(this, value => partyMastModel.partyMast.OrgSaluteId = value));
                                            col.AddComponentParameter(613, "ValueExpression", (Expression<Func<string>>)(() => partyMastModel.partyMast.OrgSaluteId));
                                            col.CloseComponent();
                                        }));
                                        row.CloseComponent();
                                    }
                                    row.OpenComponent<RadzenColumn>(614);
                                    row.AddComponentParameter(615, "Size", 12);
                                    row.AddComponentParameter(616, "SizeMD", 4);
                                    row.AddComponentParameter(617, "SizeSM", 4);
                                    row.AddAttribute(618, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(619);
                                        col.AddComponentParameter(620, "class", "lbl");
                                        col.AddComponentParameter(621, "Component", "TextBox1");
                                        col.AddComponentParameter(622, "Text", "Membership Plan* :");
                                        col.AddComponentParameter(623, "Style", "width: 100%");
                                        col.CloseComponent();
                                        col.AddMarkupContent(624, "\r\n                                ");
                                        // Plans are read from MembershipPlan by reflection: ITName
                                        // is shown and ITMastId is stored into the page field
                                        // ItMastId. That field also controls whether the plan
                                        // summary card below is shown.
                                        col.OpenComponent<RadzenDropDown<string>>(625);
                                        col.AddComponentParameter(626, "Data", MembershipPlan);
                                        col.AddComponentParameter(627, "TextProperty", "ITName");
                                        col.AddComponentParameter(628, "ValueProperty", "ITMastId");
                                        // custom-dropdown ties this control to the style block's
                                        // .custom-dropdown .rz-dropdown-empty rule, which greys
                                        // and italicises the placeholder while nothing is
                                        // selected.
                                        col.AddComponentParameter(629, "Placeholder", "Select Membership Plan");
                                        // OnPlanChange receives the selection as an object through
                                        // Change, alongside the ValueChanged assignment to
                                        // ItMastId.
                                        col.AddComponentParameter(630, "Change", EventCallback.Factory.Create<object>(this, OnPlanChange));
                                        col.AddComponentParameter(631, "class", "txt custom-dropdown w-100");
                                        // With Id "-1" the plan is always selectable. Otherwise it
                                        // is enabled only when RegType is "RegRenewal" or
                                        // "PendingList". For example Id "25" with RegType
                                        // "PendingList" is enabled, while Id "25" with any other
                                        // RegType is disabled.
                                        col.AddComponentParameter(632, "Disabled", Id == "-1" ? false : !(RegType == "RegRenewal" || RegType == "PendingList"));
                                        col.AddComponentParameter(633, "Value", ItMastId);
                                        col.AddComponentParameter(634, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ItMastId = value));
                                        col.AddComponentParameter(635, "ValueExpression", (Expression<Func<string>>)(() => ItMastId));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(636, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(637);
                                    row.AddComponentParameter(638, "Size", 12);
                                    row.AddComponentParameter(639, "SizeMD", 4);
                                    row.AddComponentParameter(640, "SizeSM", 4);
                                    row.AddAttribute(641, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenLabel>(642);
                                        col.AddComponentParameter(643, "class", "lbl");
                                        col.AddComponentParameter(644, "Component", "TextBox1");
                                        col.AddComponentParameter(645, "Text", "Payment Mode* :");
                                        col.AddComponentParameter(646, "Style", "width: 100%");
                                        col.CloseComponent();
                                        col.AddMarkupContent(647, "\r\n\r\n                                ");
                                        col.OpenComponent<RadzenDropDown<string>>(648);
                                        col.AddComponentParameter(649, "Data", PaymentMode);
                                        col.AddComponentParameter(650, "ValueProperty", "StrCode");
                                        col.AddComponentParameter(651, "TextProperty", "PLCodeName");
                                        col.AddComponentParameter(652, "class", "txt");
                                        // Enabled state is taken directly from the Disable field
                                        // on each render, so the field has to be changed and the
                                        // page re-rendered for the dropdown to lock or unlock.
                                        col.AddComponentParameter(653, "Disabled", Disable);
                                        // Payment mode is the one required field not stored on
                                        // partyMastModel: it writes into
                                        // BillMastModel.BillMast.BillPayMode.PayCode.
                                        // BillMastModel, BillMast and BillPayMode must all be
                                        // non-null when this row renders.
                                        col.AddComponentParameter(654, "Value", BillMastModel.BillMast.BillPayMode.PayCode);
                                        col.AddComponentParameter(655, "ValueChanged", EventCallback.Factory.Create<string>(this, value => BillMastModel.BillMast.BillPayMode.PayCode = value));
                                        col.AddComponentParameter(656, "ValueExpression", (Expression<Func<string>>)(() => BillMastModel.BillMast.BillPayMode.PayCode));
                                        col.CloseComponent();
                                        col.AddMarkupContent(657, "\r\n                                ");
                                        col.OpenElement(658, "span");
                                        col.OpenComponent<ValidationMessage<string>>(659);
                                        col.AddAttribute(660, "style", "color:red;");
                                        // This ValidationMessage targets a member of
                                        // BillMastModel, while the form's Data is partyMastModel.
                                        // A message appears only if something records it against
                                        // this exact field in the form's EditContext.
                                        col.AddComponentParameter(661, "For", (Expression<Func<string>>)(() => BillMastModel.BillMast.BillPayMode.PayCode));
                                        col.CloseComponent();
                                        col.CloseElement();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(662, "\r\n                            ");
                                    // An empty width-4 column with no content. It occupies grid
                                    // space in the row without rendering anything inside it.
                                    row.OpenComponent<RadzenColumn>(663);
                                    row.AddComponentParameter(664, "Size", 12);
                                    row.AddComponentParameter(665, "SizeMD", 4);
                                    row.AddComponentParameter(666, "SizeSM", 4);
                                    row.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(667, "\r\n                        ");
                                // An empty row with no content, rendered as a separator between
                                // the plan row and the upload row.
                                stack.OpenComponent<RadzenRow>(668);
                                stack.CloseComponent();
                                stack.AddMarkupContent(669, "\r\n                        ");

                                // File upload and plan summary
                                stack.OpenComponent<RadzenRow>(670);
                                stack.AddAttribute(671, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(672);
                                    row.AddComponentParameter(673, "Size", 12);
                                    row.AddComponentParameter(674, "SizeMD", 4);
                                    row.AddComponentParameter(675, "SizeSM", 4);
                                    row.AddAttribute(676, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenCard>(677);
                                        col.AddComponentParameter(678, "Style", "max-width: 100%;");
                                        col.AddAttribute(679, "ChildContent", (RenderFragment)(cell =>
                                        {
                                            cell.OpenComponent<RadzenLabel>(680);
                                            cell.AddComponentParameter(681, "class", "lbl");
                                            cell.AddComponentParameter(682, "Component", "TextBox1");
                                            cell.AddComponentParameter(683, "Style", "width: 100%");
                                            cell.AddComponentParameter(684, "Text", "File Upload :");
                                            cell.CloseComponent();
                                            cell.AddMarkupContent(685, "\r\n                                    ");
                                            // A second file input, bound to FileDataAsString. Like
                                            // the photo input, its value is kept in a page field
                                            // rather than in the model.
                                            cell.OpenComponent<RadzenFileInput<string>>(686);
                                            cell.AddComponentParameter(687, "class", "w-100");
                                            cell.AddComponentParameter(688, "Value", FileDataAsString);
                                            cell.AddComponentParameter(689, "ValueChanged", EventCallback.Factory.Create<string>(this, value => FileDataAsString = value));
                                            cell.AddComponentParameter(690, "ValueExpression", (Expression<Func<string>>)(() => FileDataAsString));
                                            cell.CloseComponent();
                                        }));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(691, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(692);
                                    row.AddComponentParameter(693, "Size", 12);
                                    row.AddComponentParameter(694, "SizeMD", 8);
                                    row.AddComponentParameter(695, "SizeSM", 8);
                                    row.AddAttribute(696, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenComponent<RadzenCard>(697);
                                        col.AddComponentParameter(698, "Style", "max-width: 100%;background-color:azure");
                                        // The plan summary appears only once ItMastId is non-null,
                                        // so a fresh form with no plan chosen shows no summary
                                        // card.
                                        col.AddComponentParameter(699, "Visible", ItMastId != null);
                                        col.AddAttribute(700, "ChildContent", (RenderFragment)(cell =>
                                        {
                                            cell.OpenComponent<RadzenStack>(701);
                                            cell.AddComponentParameter(702, "Orientation", Orientation.Horizontal);
                                            cell.AddComponentParameter(703, "JustifyContent", JustifyContent.Start);
                                            cell.AddComponentParameter(704, "Gap", "1rem");
                                            cell.AddComponentParameter(705, "Class", "rz-p-1");
                                            cell.AddAttribute(706, "ChildContent", (RenderFragment)(summary =>
                                            {
                                                summary.OpenComponent<RadzenStack>(707);
                                                summary.AddComponentParameter(708, "Gap", "0");
                                                summary.AddAttribute(709, "ChildContent", (RenderFragment)(details =>
                                                {
                                                    details.OpenComponent<RadzenText>(710);
                                                    details.AddComponentParameter(711, "TextStyle", TextStyle.Overline);
                                                    details.AddComponentParameter(712, "class", "rz-display-flex rz-mt-4 rz-mb-0");
                                                    details.AddAttribute(713, "ChildContent", (RenderFragment)(text => text.AddContent(714, "Amount:")));
                                                    details.CloseComponent();
                                                    details.AddMarkupContent(715, "\r\n                                            ");
                                                    details.OpenComponent<RadzenText>(716);
                                                    details.AddComponentParameter(717, "TextStyle", TextStyle.Body1);
                                                    details.AddAttribute(718, "ChildContent", (RenderFragment)(text =>
                                                    {
                                                        text.OpenElement(719, "b");
                                                        // An amount of 0 is displayed as a single space
                                                        // instead of "0". Both branches are typed as object
                                                        // so the conditional compiles. For example an Amount
                                                        // of 1500 renders as a bold "1500", and 0 renders an
                                                        // empty bold element.
                                                        text.AddContent(720, BillMastModel.BillMast.ItRef_F.Amount == 0 ? " " : (object)BillMastModel.BillMast.ItRef_F.Amount);
                                                        text.CloseElement();
                                                    }));
                                                    details.CloseComponent();
                                                    details.AddMarkupContent(721, "\r\n\r\n                                            ");
                                                    details.OpenComponent<RadzenText>(722);
                                                    details.AddComponentParameter(723, "TextStyle", TextStyle.Overline);
                                                    details.AddComponentParameter(724, "class", "rz-display-flex rz-mt-4 rz-mb-0");
                                                    details.AddAttribute(725, "ChildContent", (RenderFragment)(text => text.AddContent(726, "Time Period:")));
                                                    details.CloseComponent();
                                                    details.AddMarkupContent(727, "\r\n                                            ");
                                                    details.OpenComponent<RadzenText>(728);
                                                    details.AddComponentParameter(729, "TextStyle", TextStyle.Body1);
                                                    details.AddAttribute(730, "ChildContent", (RenderFragment)(text =>
                                                    {
                                                        text.OpenElement(731, "b");
                                                        // The value shown under the time-period caption is
                                                        // ItRef_F.TradeCode. BillMastModel.BillMast.ItRef_F
                                                        // must be non-null whenever the card is visible.
                                                        text.AddContent(732, BillMastModel.BillMast.ItRef_F.TradeCode);
                                                        text.CloseElement();
                                                    }));
                                                    details.CloseComponent();
                                                }));
                                                summary.CloseComponent();
                                            }));
                                            cell.CloseComponent();
                                        }));
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(733, "\r\n                            ");
                                    // Two more empty width-4 columns close the row. Together with
                                    // the 4 + 8 above, the row totals 20 grid units at SM and MD.
                                    row.OpenComponent<RadzenColumn>(734);
                                    row.AddComponentParameter(735, "Size", 12);
                                    row.AddComponentParameter(736, "SizeMD", 4);
                                    row.AddComponentParameter(737, "SizeSM", 4);
                                    row.CloseComponent();
                                    row.AddMarkupContent(738, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(739);
                                    row.AddComponentParameter(740, "Size", 12);
                                    row.AddComponentParameter(741, "SizeMD", 4);
                                    row.AddComponentParameter(742, "SizeSM", 4);
                                    row.CloseComponent();
                                }));
                                stack.CloseComponent();
                                stack.AddMarkupContent(743, "\r\n                        ");

                                // Terms and actions
                                stack.OpenComponent<RadzenRow>(744);
                                stack.AddAttribute(745, "ChildContent", (RenderFragment)(row =>
                                {
                                    row.OpenComponent<RadzenColumn>(746);
                                    row.AddComponentParameter(747, "Size", 12);
                                    row.AddComponentParameter(748, "SizeMD", 4);
                                    row.AddComponentParameter(749, "SizeSM", 4);
                                    row.AddAttribute(750, "ChildContent", (RenderFragment)(col =>
                                    {
                                        // The checkbox shows RegChecked but has no ValueChanged
                                        // binding. The new state reaches the component only
                                        // through CheckChanged, which has to update RegChecked for
                                        // the checkbox and the Register button to reflect it.
                                        col.OpenComponent<RadzenCheckBox<bool>>(751);
                                        col.AddComponentParameter(752, "Value", RegChecked);
                                        col.AddComponentParameter(753, "Change", EventCallback.Factory.Create<bool>(this, CheckChanged));
                                        // The checkbox and its label appear only when Id equals
                                        // "-1", so the agreement is asked for only in that case.
                                        col.AddComponentParameter(754, "Visible", Id == "-1");
                                        col.CloseComponent();
                                        col.AddMarkupContent(755, "\r\n                                ");
                                        col.OpenComponent<RadzenLabel>(756);
                                        col.AddComponentParameter(757, "class", "lbl mr-1");
                                        col.AddComponentParameter(758, "Text", "Agree to our Terms and Conditions");
                                        col.AddComponentParameter(759, "Style", "color:darkblue");
                                        col.AddComponentParameter(760, "Visible", Id == "-1");
                                        col.CloseComponent();
                                    }));
                                    row.CloseComponent();
                                    row.AddMarkupContent(761, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(762);
                                    row.AddComponentParameter(763, "Size", 12);
                                    row.AddComponentParameter(764, "SizeMD", 2);
                                    // An empty width-2 spacer. With 4 + 2 + 6 = 12 at SM and MD,
                                    // the agreement, the spacer and the buttons fill one line.
                                    row.AddComponentParameter(765, "SizeSM", 2);
                                    row.CloseComponent();
                                    row.AddMarkupContent(766, "\r\n                            ");
                                    row.OpenComponent<RadzenColumn>(767);
                                    row.AddComponentParameter(768, "Size", 12);
                                    row.AddComponentParameter(769, "SizeMD", 6);
                                    row.AddComponentParameter(770, "SizeSM", 6);
                                    row.AddAttribute(771, "ChildContent", (RenderFragment)(col =>
                                    {
                                        col.OpenElement(772, "div");
                                        // A flex container with justify-content flex-end pushes
                                        // the button group to the right edge of its column.
                                        col.AddAttribute(773, "style", "display: flex; justify-content: flex-end; width: 100%;");
                                        col.OpenComponent<RadzenButton>(774);
                                        col.AddComponentParameter(775, "class", "btn");
                                        col.AddComponentParameter(776, "Text", "Cancel");
                                        // Cancel is a plain click button, not a submit button, so
                                        // pressing it neither validates the form nor reaches
                                        // OnSubmit.
                                        col.AddComponentParameter(777, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelClick));
                                        col.CloseComponent();
                                        col.AddMarkupContent(778, "\r\n                                    ");
                                        col.OpenComponent<RadzenButton>(779);
                                        col.AddComponentParameter(780, "class", "btn");
                                        col.AddComponentParameter(781, "Text", "ChangePlan");
                                        col.AddComponentParameter(782, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, ChangePlanClick));
                                        // ChangePlan is hidden when RegPath is "EndUserReg" and
                                        // visible for every other RegPath value, including null.
                                        col.AddComponentParameter(783, "Visible", RegPath != "EndUserReg");
                                        // Disabled only when Id equals "-1" and IsChangePlan is
                                        // false. For any other Id, or once IsChangePlan is true,
                                        // the button is enabled.
                                        col.AddComponentParameter(784, "Disabled", Id == "-1" && !IsChangePlan);
                                        col.CloseComponent();
                                        col.AddMarkupContent(785, "\r\n                                    ");
                                        col.OpenComponent<RadzenButton>(786);
                                        col.AddComponentParameter(787, "class", "btn");
                                        col.AddComponentParameter(788, "Text", "Renewal");
                                        col.AddComponentParameter(789, "Variant", Variant.Flat);
                                        col.AddComponentParameter(790, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnRenewalClick));
                                        // Renewal shows only when Id is not "-1" and RegType is
                                        // not "PendingList". For example Id "25" with RegType
                                        // "RegRenewal" shows it, and Id "25" with "PendingList"
                                        // hides it.
                                        col.AddComponentParameter(791, "Visible", !(Id == "-1" || RegType == "PendingList"));
                                        col.CloseComponent();
                                        col.AddMarkupContent(792, "\r\n                                    ");
                                        // The only submit-type button in the form. Pressing it
                                        // makes RadzenTemplateForm validate its EditContext and
                                        // call OnSubmit if validation passes. It shares isBusy
                                        // with the OTP buttons for its busy display.
                                        col.OpenComponent<RadzenButton>(793);
                                        col.AddComponentParameter(794, "class", "btn last-child");
                                        col.AddComponentParameter(795, "Variant", Variant.Flat);
                                        col.AddComponentParameter(796, "ButtonType", ButtonType.Submit);
                                        col.AddComponentParameter(797, "IsBusy", isBusy);
                                        col.AddComponentParameter(798, "BusyText", "Registering...");
                                        // The caption is chosen in order: Id "-1" gives
                                        // "Register", otherwise RegType "PendingList" gives
                                        // "Continue", otherwise "Update". Id "25" with RegType
                                        // "RegRenewal" therefore shows "Update".
                                        col.AddComponentParameter(799, "Text", Id == "-1" ? "Register" : RegType == "PendingList" ? "Continue" : "Update");
                                        // With Id "-1" the button is enabled only after the
                                        // agreement is ticked, when RegChecked is true. For any
                                        // other Id the rule is inverted: it is enabled while
                                        // RegChecked is false and disabled while it is true.
                                        col.AddComponentParameter(800, "Disabled", Id == "-1" ? !RegChecked : RegChecked);
                                        col.CloseComponent();
                                        col.CloseElement();
                                    }));
                                    row.CloseComponent();
                                }));
                                stack.CloseComponent();
                            }));
                            card.CloseComponent();
                        }));
                        form.CloseComponent();
                    }));
                    content.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                // Shown instead of the whole form while IsReadyToLoad is false. It has its own
                // sequence number, so switching between loading and ready swaps one subtree for
                // the other rather than patching matching frames.
                builder.OpenComponent<global::Membership.Shared.LoadingPanel.Loading>(801);
                builder.CloseComponent();
            }
        }
    }
}
