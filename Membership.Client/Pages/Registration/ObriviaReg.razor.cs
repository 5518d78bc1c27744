/*
 * Builds a member registration form as a Blazor page by writing its render tree by hand in C#.
 * Most data and behaviour come from the Registration base class: the model objects, the lookup
 * lists, the Id and RegType values and the event handlers. BuildRenderTree shows a loading panel
 * until the page is ready, then nests form, card and stack, and BuildRows lays the fields out in
 * Radzen rows and columns. Each field builder writes a label, an input bound to a model property
 * and, for most fields, a validation message. The static helpers Row, Column, Label,
 * ValidationFor, AddData, AddFiltering, Bind, FileInput, Caption and BoldValue hold the repeated
 * component setup.
 */
using Membership.Shared.FluentValidation;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using static System.Net.WebRequestMethods;

namespace Membership.Client.Pages.Registration
{
    /// <summary>
    /// Renders inside MainLayout and inherits its data loading, lists, model objects and event
    /// handlers from Registration.
    /// </summary>
    [Layout(typeof(Shared.MainLayout.MainLayout))]
    public class ObriviaReg : Registration
    {
        Radzen.Blazor.RadzenTextBox MemPlan;
        public String Sdid;
        public String Remarks;
        public short ActionCode;

        private bool busy;
        private bool isLoading;
        /// <summary>
        /// Only read by the ChangePlan button's Disabled condition; nothing in this class changes
        /// it from false.
        /// </summary>
        private bool IsChangePlan = false;
        protected string imgUrl;
        protected string image;

        /// <summary>
        /// Selected location ids for the cascading Country, State, District and Taluk dropdowns.
        /// They start as empty strings, which are not null, so the Disabled checks written as "!=
        /// null" see a non-null value from the first render.
        /// </summary>
        string CountryId = string.Empty;
        string DistrictId = string.Empty;
        string StateId = string.Empty;
        string TalukId = string.Empty;
        string ItMastId = string.Empty;
        string ItMastName = string.Empty;
        public ObriviaReg()
        {
        }
        public static string MuttId = "#MTH";
        public static string GotraId = "#GTR";

        /// <summary>
        /// Page CSS written straight into the output as markup. It defines the classes the fields
        /// use, such as txt, lbl, responsive-card and custom-dropdown.
        /// </summary>
        private const string PageStyle = "<style>\r\n    .responsive-card {\r\n        width: auto; /* Full width by default */\r\n        max-width: 1000px; /* Maximum width */\r\n        /* margin: 0 auto; */ /* Center the card horizontally */\r\n    }\r\n\r\n    .txt {\r\n        display: block;\r\n        border-radius: 3px;\r\n        width: 100%;\r\n        font-family: 'Century Gothic';\r\n    }\r\n\r\n    .lbl {\r\n        font-size: 15px;\r\n        font-family: 'Century Gothic';\r\n    }\r\n\r\n    .btn-container {\r\n        display: flex;\r\n        justify-content: flex-end;\r\n        width: 100%;\r\n    }\r\n\r\n    .btn {\r\n        margin-right: 2px;\r\n    }\r\n\r\n        .btn:last-child {\r\n            margin-right: 0;\r\n        }\r\n\r\n    .custom-dropdown .rz-dropdown-empty {\r\n        color: #999; /* Color for the placeholder text */\r\n        font-style: italic; /* Style for the placeholder text */\r\n    }\r\n\r\n</style>";

        /// <summary>
        /// Emits the style block before checking readiness, so the loading panel and the full form
        /// both get the same CSS. When IsReadyToLoad is false it returns right after the Loading
        /// component and builds no form, which keeps the field builders from reading model objects
        /// before they are set up.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, PageStyle);
            if (!IsReadyToLoad)
            {
                builder.OpenComponent<Membership.Shared.LoadingPanel.Loading>(1);
                builder.CloseComponent();
                return;
            }

            builder.OpenComponent<PageTitle>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Member Registration")));
            builder.CloseComponent();

            // LoadData is passed as the string "Load" and IsLoading comes from this class's
            // isLoading field.
            builder.OpenComponent<RadzenContent>(4);
            builder.AddComponentParameter(5, "Container", "main");
            builder.AddComponentParameter(6, "class", "h-100");
            builder.AddComponentParameter(7, "IsLoading", isLoading);
            builder.AddComponentParameter(8, "LoadData", "Load");
            builder.AddComponentParameter(9, "Style", "overflow:initial;");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)BuildForm);
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps the fields in a RadzenTemplateForm over partyMastModel and sends a valid submit to
        /// OnSubmit. Visible is false while partyMastModel is null.
        /// </summary>
        private void BuildForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenTemplateForm<PartyMastModel>>(0);
            builder.AddComponentParameter(1, "Submit", EventCallback.Factory.Create<PartyMastModel>(this, OnSubmit));
            builder.AddComponentParameter(2, "Data", partyMastModel);
            builder.AddComponentParameter(3, "Visible", partyMastModel != null);
            // The child content receives the EditContext but ignores it and always returns
            // BuildCard. The FluentValidationValidator and the ValidationMessage components inside
            // BuildCard still pick the context up from the form.
            builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => BuildCard));
            builder.CloseComponent();
        }

        private void BuildCard(RenderTreeBuilder builder)
        {
            // Placed first inside the form so FluentValidation rules run against the form's
            // EditContext. The validation messages written by the field builders show its results.
            builder.OpenComponent<FluentValidationValidator>(0);
            builder.CloseComponent();

            builder.OpenComponent<RadzenCard>(1);
            builder.AddComponentParameter(2, "Style", "border-radius:10px;");
            builder.AddComponentParameter(3, "Class", "rz-my-12 rz-mx-auto responsive-card");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<RadzenStack>(0);
                card.AddAttribute(1, "ChildContent", (RenderFragment)BuildRows);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each Row call writes one RadzenRow, and each Column inside it writes a RadzenColumn.
        /// Columns take the full 12-unit width on small screens, and the two size arguments set the
        /// SM and MD widths. For example, the name row uses 4+4+4 = 12, so the three fields share
        /// one line from the SM breakpoint up.
        /// </summary>
        private void BuildRows(RenderTreeBuilder builder)
        {
            Row(builder, row => Column(row, null, null, BuildTitle));
            Row(builder, row =>
            {
                Column(row, 4, 4, BuildName);
                // Only Parent Name also sets an LG size, and it uses the same value of 4.
                Column(row, 4, 4, BuildParentName, sizeLg: 4);
                Column(row, 4, 4, BuildGender);
            });
            Row(builder, row =>
            {
                Column(row, 4, 4, BuildMobileNo);
                Column(row, 4, 4, BuildAadharNo);
                Column(row, 4, 4, BuildOccupation);
            });
            Row(builder, row =>
            {
                Column(row, 4, 4, BuildAddress1);
                Column(row, 8, 8, BuildAddress2);
            });
            Row(builder, row =>
            {
                Column(row, 4, 4, BuildCountry);
                Column(row, 4, 4, BuildState);
                Column(row, 4, 4, BuildDistrict);
            });
            // Village, Post and PinCode are hidden columns. The visible part of this row is Taluk
            // (4) plus Email (8), which fills 12 units.
            Row(builder, row =>
            {
                Column(row, 4, 4, BuildTaluk);
                Column(row, 4, 4, BuildVillage, visible: false);
                Column(row, 4, 4, BuildPost, visible: false);
                Column(row, 4, 4, BuildPinCode, visible: false);
                Column(row, 8, 8, BuildEmail);
            });
            Row(builder, row => Column(row, 12, 12, BuildPhoto));
            Row(builder, row =>
            {
                Column(row, 4, 4, BuildMembershipPlan);
                Column(row, 4, 4, BuildPaymentMode);
                // Columns with null content render empty RadzenColumns that only take up grid
                // space.
                Column(row, 4, 4, null);
            });
            // A row with no content, which renders an empty RadzenRow.
            Row(builder, null);
            Row(builder, row =>
            {
                Column(row, 4, 4, BuildFileUpload);
                Column(row, 8, 8, BuildPlanDetails);
                Column(row, 4, 4, null);
                Column(row, 4, 4, null);
            });
            // 4 + 2 + 6 = 12. The empty 2-unit column pushes the buttons to the right of the terms
            // checkbox.
            Row(builder, row =>
            {
                Column(row, 4, 4, BuildTerms);
                Column(row, 2, 2, null);
                Column(row, 6, 6, BuildButtons);
            });
        }

        private void BuildTitle(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenText>(0);
            builder.AddComponentParameter(1, "Text", "Member Registration");
            builder.AddComponentParameter(2, "class", "mb-4");
            builder.AddComponentParameter(3, "TextStyle", TextStyle.H5);
            builder.AddComponentParameter(4, "TagName", TagName.H5);
            builder.CloseComponent();
        }

        /// <summary>
        /// The builders use the same sequence layout. Label sits at 0, the input opens at 10 with
        /// its parameters from 11 up, and ValidationFor uses 30 to 33. A helper that writes several
        /// parameters takes a block of sequence numbers: AddData at 11 takes 11 to 13, so the next
        /// parameter starts at 14.
        /// </summary>
        private void BuildName(RenderTreeBuilder builder)
        {
            Label(builder, "Name", "Name* :");
            builder.OpenComponent<RadzenTextBox>(10);
            builder.AddComponentParameter(11, "class", "txt");
            builder.AddComponentParameter(12, "Name", "Name");
            // Bind supplies Value, ValueChanged and ValueExpression together, the same three
            // parameters @bind-Value produces. The expression tells ValidationMessage which model
            // property to report on.
            Bind(builder, 13, partyMastModel.partyMast.Name, value => partyMastModel.partyMast.Name = value, () => partyMastModel.partyMast.Name);
            builder.CloseComponent();
            ValidationFor(builder, () => partyMastModel.partyMast.Name, true);
        }

        /// <summary>
        /// Writes two inputs under one label: a relation dropdown at 20% width and a parent-name
        /// text box at 79% width, each with its own validation message.
        /// </summary>
        private void BuildParentName(RenderTreeBuilder builder)
        {
            Label(builder, "Parent Name", "Parent Name* :", "width:100%");
            builder.OpenComponent<RadzenDropDown<string>>(10);
            AddData(builder, 11, RelationList, "StrCode", "PLCodeName");
            builder.AddComponentParameter(14, "Style", "width:20%; border-radius:3px;");
            builder.AddComponentParameter(15, "Disabled", false);
            Bind(builder, 16, partyMastModel.partyMast.Prelation, value => partyMastModel.partyMast.Prelation = value, () => partyMastModel.partyMast.Prelation);
            builder.CloseComponent();
            ValidationFor(builder, () => partyMastModel.partyMast.Prelation);
            builder.OpenComponent<RadzenTextBox>(20);
            builder.AddComponentParameter(21, "Style", "width: 79%;border-radius:3px;");
            builder.AddComponentParameter(22, "Name", "Name");
            builder.AddComponentParameter(23, "Disabled", false);
            Bind(builder, 24, partyMastModel.partyMast.Pname, value => partyMastModel.partyMast.Pname = value, () => partyMastModel.partyMast.Pname);
            builder.CloseComponent();
            ValidationFor(builder, () => partyMastModel.partyMast.Pname, true);
        }

        private void BuildGender(RenderTreeBuilder builder)
        {
            Label(builder, "Gender", "Gender* :");
            builder.OpenComponent<RadzenDropDown<string>>(10);
            builder.AddComponentParameter(11, "class", "txt");
            AddData(builder, 12, GenderList, "StrCode", "PLCodeName");
            // The gender choice can be edited only when Id is "-1", the case in which the submit
            // button reads "Register". For any other Id it is shown read-only.
            builder.AddComponentParameter(15, "Disabled", Id != "-1");
            Bind(builder, 16, partyMastModel.partyMast.sex, value => partyMastModel.partyMast.sex = value, () => partyMastModel.partyMast.sex);
            builder.CloseComponent();
            ValidationFor(builder, () => partyMastModel.partyMast.sex);
        }

        private void BuildMobileNo(RenderTreeBuilder builder)
        {
            Label(builder, "MobileNo", "Mobile No.* :");
            // A numeric input typed on string, so the mobile number stays a string in the model.
            // ShowUpDown false removes the spinner buttons.
            builder.OpenComponent<RadzenNumeric<string>>(10);
            builder.AddComponentParameter(11, "ShowUpDown", false);
            builder.AddComponentParameter(12, "class", "txt");
            Bind(builder, 13, partyMastModel.partyMast.MobileNo, value => partyMastModel.partyMast.MobileNo = value, () => partyMastModel.partyMast.MobileNo);
            builder.CloseComponent();
            ValidationFor(builder, () => partyMastModel.partyMast.MobileNo);
        }

        private void BuildAadharNo(RenderTreeBuilder builder)
        {
            Label(builder, "AadharNo", "Aadhar No.* :");
            builder.OpenComponent<RadzenNumeric<string>>(10);
            builder.AddComponentParameter(11, "ShowUpDown", false);
            builder.AddComponentParameter(12, "class", "txt");
            // Locked with the same Id != "-1" rule as gender.
            builder.AddComponentParameter(13, "Disabled", Id != "-1");
            Bind(builder, 14, partyMastModel.partyMast.PartyExtra.AadharIdNo, value => partyMastModel.partyMast.PartyExtra.AadharIdNo = value, () => partyMastModel.partyMast.PartyExtra.AadharIdNo);
            builder.CloseComponent();
            ValidationFor(builder, () => partyMastModel.partyMast.PartyExtra.AadharIdNo);
        }

        /// <summary>
        /// Occupation has no validation message. AddFiltering takes sequences 11 to 13, so the
        /// class parameter continues at 14.
        /// </summary>
        private void BuildOccupation(RenderTreeBuilder builder)
        {
            Label(builder, "Occupations", "Occupation :");
            builder.OpenComponent<RadzenDropDown<string>>(10);
            AddFiltering(builder, 11);
            builder.AddComponentParameter(14, "class", "txt");
            AddData(builder, 15, GetOccupationList, "AllMastId", "Name");
            Bind(builder, 18, partyMastModel.partyMast.OccupationId, value => partyMastModel.partyMast.OccupationId = value, () => partyMastModel.partyMast.OccupationId);
            builder.CloseComponent();
        }

        private void BuildAddress1(RenderTreeBuilder builder)
        {
            Label(builder, "Add1", "Address1* :");
            builder.OpenComponent<RadzenTextBox>(10);
            // MaxLength is passed as a long literal. AddComponentParameter takes an object, so the
            // value's boxed type has to suit the component's parameter when Blazor assigns it.
            builder.AddComponentParameter(11, "MaxLength", 39L);
            builder.AddComponentParameter(12, "class", "txt");
            builder.AddComponentParameter(13, "Name", "Address");
            builder.AddComponentParameter(14, "Placeholder", "House No, Building name, Landmark");
            Bind(builder, 15, partyMastModel.partyMast.Add1, value => partyMastModel.partyMast.Add1 = value, () => partyMastModel.partyMast.Add1);
            builder.CloseComponent();
            ValidationFor(builder, () => partyMastModel.partyMast.Add1, true);
        }

        private void BuildAddress2(RenderTreeBuilder builder)
        {
            Label(builder, "Add2", "Address2 :");
            builder.OpenComponent<RadzenTextBox>(10);
            builder.AddComponentParameter(11, "MaxLength", 39L);
            builder.AddComponentParameter(12, "class", "txt");
            builder.AddComponentParameter(13, "Name", "Address");
            builder.AddComponentParameter(14, "Placeholder", "Street, Area, Locality");
            Bind(builder, 15, partyMastModel.partyMast.Add2, value => partyMastModel.partyMast.Add2 = value, () => partyMastModel.partyMast.Add2);
            builder.CloseComponent();
        }

        /// <summary>
        /// Country is not bound through Bind. It passes Value and ValueChanged by hand, with no
        /// ValueExpression, and OnCountryValueChanged receives the new id so it can update the
        /// selection and anything that depends on it.
        /// </summary>
        private void BuildCountry(RenderTreeBuilder builder)
        {
            Label(builder, "Country", "Country :", "width: 100%");
            builder.OpenComponent<RadzenDropDown<string>>(10);
            AddFiltering(builder, 11);
            builder.AddComponentParameter(14, "class", "w-100 txt");
            builder.AddComponentParameter(15, "Value", CountryId);
            AddData(builder, 16, GetCountryList, "CountryId", "PlaceName");
            // Disabled whenever CountryId is non-null, and that includes its starting value, the
            // empty string.
            builder.AddComponentParameter(19, "Disabled", CountryId != null);
            builder.AddComponentParameter(20, "ValueChanged", EventCallback.Factory.Create<string>(this, OnCountryValueChanged));
            builder.CloseComponent();
        }

        private void BuildState(RenderTreeBuilder builder)
        {
            Label(builder, "State", "State :", "width: 100%; top:inherit");
            builder.OpenComponent<RadzenDropDown<string>>(10);
            builder.AddComponentParameter(11, "class", "w-100 txt");
            AddData(builder, 12, GetStateList, "StateId", "PlaceName");
            builder.AddComponentParameter(15, "Value", StateId);
            builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, OnStateValueChanged));
            AddFiltering(builder, 17);
            // State is also disabled by the CountryId check, not by a check on StateId.
            builder.AddComponentParameter(20, "Disabled", CountryId != null);
            builder.CloseComponent();
        }

        /// <summary>
        /// District is two-way bound to DistrictId and also raises Change. The bound setter stores
        /// the new id, and OnDistrictValueChanged gets the selected value as an object.
        /// </summary>
        private void BuildDistrict(RenderTreeBuilder builder)
        {
            Label(builder, "District", "District* :", "width: 100%");
            builder.OpenComponent<RadzenDropDown<string>>(10);
            builder.AddComponentParameter(11, "class", "w-100 txt");
            AddData(builder, 12, GetDistrictList, "DistrictId", "PlaceName");
            builder.AddComponentParameter(15, "Change", EventCallback.Factory.Create<object>(this, OnDistrictValueChanged));
            AddFiltering(builder, 16);
            Bind(builder, 19, DistrictId, value => DistrictId = value, () => DistrictId);
            builder.CloseComponent();
        }

        /// <summary>
        /// Follows the district pattern: it binds TalukId and calls OnTalukValueChanged on Change.
        /// </summary>
        private void BuildTaluk(RenderTreeBuilder builder)
        {
            Label(builder, "Taluk", "Taluk* :", "width: 100%; top:inherit");
            builder.OpenComponent<RadzenDropDown<string>>(10);
            builder.AddComponentParameter(11, "class", "w-100 txt");
            AddData(builder, 12, GetTalukList, "TalukId", "PlaceName");
            builder.AddComponentParameter(15, "Change", EventCallback.Factory.Create<object>(this, OnTalukValueChanged));
            AddFiltering(builder, 16);
            Bind(builder, 19, TalukId, value => TalukId = value, () => TalukId);
            builder.CloseComponent();
        }

        /// <summary>
        /// Both the column and the dropdown are hidden. The label id "RdVillageId" and the
        /// validation message for VillageId are still written.
        /// </summary>
        private void BuildVillage(RenderTreeBuilder builder)
        {
            Label(builder, "Village", "Village* :", "width: 100%", false, "RdVillageId");
            builder.OpenComponent<RadzenDropDown<string>>(10);
            builder.AddComponentParameter(11, "class", "w-100 txt");
            AddData(builder, 12, GetVillageList, "VillageId", "PlaceName");
            builder.AddComponentParameter(15, "Value", partyMastModel.partyMast.VillageId);
            builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, OnVillageValueChanged));
            builder.AddComponentParameter(17, "Visible", false);
            AddFiltering(builder, 18);
            builder.AddComponentParameter(21, "Disabled", TalukId != null);
            builder.CloseComponent();
            ValidationFor(builder, () => partyMastModel.partyMast.VillageId);
        }

        private void BuildPost(RenderTreeBuilder builder)
        {
            Label(builder, "Post/Pincode", "Post :", "width: 100%", false);
            builder.OpenComponent<RadzenDropDown<string>>(10);
            builder.AddComponentParameter(11, "class", "w-100 txt");
            // Post and PinCode both read GetPostList. This one uses the Post property as both
            // value and text, while PinCode uses PinCode for both.
            AddData(builder, 12, GetPostList, "Post", "Post");
            builder.AddComponentParameter(15, "Visible", false);
            AddFiltering(builder, 16);
            Bind(builder, 19, partyMastModel.partyMast.Post, value => partyMastModel.partyMast.Post = value, () => partyMastModel.partyMast.Post);
            builder.CloseComponent();
        }

        private void BuildPinCode(RenderTreeBuilder builder)
        {
            Label(builder, "PinCode", "PinCode :", "width: 100%", false);
            builder.OpenComponent<RadzenDropDown<string>>(10);
            builder.AddComponentParameter(11, "class", "w-100 txt");
            AddData(builder, 12, GetPostList, "PinCode", "PinCode");
            builder.AddComponentParameter(15, "Visible", false);
            AddFiltering(builder, 16);
            Bind(builder, 19, partyMastModel.partyMast.PinCode, value => partyMastModel.partyMast.PinCode = value, () => partyMastModel.partyMast.PinCode);
            builder.CloseComponent();
        }

        private void BuildEmail(RenderTreeBuilder builder)
        {
            Label(builder, "Email", "Email Id* :", "width: 100%");
            builder.OpenComponent<RadzenTextBox>(10);
            builder.AddComponentParameter(11, "class", "txt");
            builder.AddComponentParameter(12, "Name", "Email");
            Bind(builder, 13, partyMastModel.partyMast.Email, value => partyMastModel.partyMast.Email = value, () => partyMastModel.partyMast.Email);
            builder.CloseComponent();
            ValidationFor(builder, () => partyMastModel.partyMast.Email, true);
        }

        /// <summary>
        /// The photo content is kept in ImageDataAsString through the shared FileInput helper, with
        /// the same Bind wiring as the text fields.
        /// </summary>
        private void BuildPhoto(RenderTreeBuilder builder)
        {
            Label(builder, "AddPhoto", "Photo :", "width: 100%");
            FileInput(builder, "w-100 txt", ImageDataAsString, value => ImageDataAsString = value, () => ImageDataAsString);
        }

        /// <summary>
        /// Editable when Id is "-1" or RegType is "RegRenewal" or "PendingList", and disabled
        /// otherwise. The choice is stored in this page's ItMastId field, not in the model, and
        /// OnPlanChange runs on Change, for example to fill the plan details shown below.
        /// </summary>
        private void BuildMembershipPlan(RenderTreeBuilder builder)
        {
            Label(builder, "TextBox1", "Membership Plan* :", "width: 100%");
            builder.OpenComponent<RadzenDropDown<string>>(10);
            AddData(builder, 11, MembershipPlan, "ITMastId", "ITName");
            builder.AddComponentParameter(14, "Placeholder", "Select Membership Plan");
            builder.AddComponentParameter(15, "Change", EventCallback.Factory.Create<object>(this, OnPlanChange));
            builder.AddComponentParameter(16, "class", "txt custom-dropdown w-100");
            builder.AddComponentParameter(17, "Disabled", !(Id == "-1" || RegType == "RegRenewal" || RegType == "PendingList"));
            Bind(builder, 18, ItMastId, value => ItMastId = value, () => ItMastId);
            builder.CloseComponent();
        }

        private void BuildPaymentMode(RenderTreeBuilder builder)
        {
            Label(builder, "TextBox1", "Payment Mode* :", "width: 100%");
            builder.OpenComponent<RadzenDropDown<string>>(10);
            AddData(builder, 11, PaymentMode, "StrCode", "PLCodeName");
            builder.AddComponentParameter(14, "class", "txt");
            // Editable only when Id is "-1" and RegType is not "EndUser". The pay code is written
            // into BillMastModel, not partyMastModel.
            builder.AddComponentParameter(15, "Disabled", RegType == "EndUser" || Id != "-1");
            Bind(builder, 16, BillMastModel.BillMast.BillPayMode.PayCode, value => BillMastModel.BillMast.BillPayMode.PayCode = value, () => BillMastModel.BillMast.BillPayMode.PayCode);
            builder.CloseComponent();
            ValidationFor(builder, () => BillMastModel.BillMast.BillPayMode.PayCode, true);
        }

        /// <summary>
        /// Wraps a second file input in its own card, bound to FileDataAsString.
        /// </summary>
        private void BuildFileUpload(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenCard>(0);
            builder.AddComponentParameter(1, "Style", "max-width: 100%;");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
            {
                Label(card, "TextBox1", "File Upload :", "width: 100%");
                FileInput(card, "w-100", FileDataAsString, value => FileDataAsString = value, () => FileDataAsString);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Shows the selected plan's amount and TradeCode inside an azure card. The card is shown
        /// whenever ItMastId is non-null, and that includes its starting value, the empty string.
        /// </summary>
        private void BuildPlanDetails(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenCard>(0);
            builder.AddComponentParameter(1, "Style", "max-width: 100%;background-color:azure");
            builder.AddComponentParameter(2, "Visible", ItMastId != null);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<RadzenStack>(0);
                card.AddComponentParameter(1, "Orientation", Orientation.Horizontal);
                card.AddComponentParameter(2, "JustifyContent", JustifyContent.Start);
                card.AddComponentParameter(3, "Gap", "1rem");
                card.AddComponentParameter(4, "Class", "rz-p-1");
                card.AddAttribute(5, "ChildContent", (RenderFragment)(outer =>
                {
                    outer.OpenComponent<RadzenStack>(0);
                    outer.AddComponentParameter(1, "Gap", "0");
                    outer.AddAttribute(2, "ChildContent", (RenderFragment)(stack =>
                    {
                        Caption(stack, "Amount:");
                        // A zero amount is shown as a single space so the bold line stays empty
                        // and shows no "0". The ternary casts the amount to object so both
                        // branches have the same type for BoldValue.
                        BoldValue(stack, BillMastModel.BillMast.ItRef_F.Amount == decimal.Zero ? " " : (object)BillMastModel.BillMast.ItRef_F.Amount);
                        Caption(stack, "Time Period:");
                        BoldValue(stack, BillMastModel.BillMast.ItRef_F.TradeCode);
                    }));
                    outer.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The terms checkbox and its label appear only when Id is "-1". CheckChanged receives the
        /// new bool, and RegChecked feeds the submit button's Disabled rule.
        /// </summary>
        private void BuildTerms(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenCheckBox<bool>>(0);
            builder.AddComponentParameter(1, "Value", RegChecked);
            builder.AddComponentParameter(2, "Change", EventCallback.Factory.Create<bool>(this, CheckChanged));
            builder.AddComponentParameter(3, "Visible", Id == "-1");
            builder.CloseComponent();

            builder.OpenComponent<RadzenLabel>(4);
            builder.AddComponentParameter(5, "class", "lbl mr-1");
            builder.AddComponentParameter(6, "Text", "Agree to our Terms and Conditions");
            builder.AddComponentParameter(7, "Style", "color:darkblue");
            builder.AddComponentParameter(8, "Visible", Id == "-1");
            builder.CloseComponent();
        }

        private void BuildButtons(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "display: flex; justify-content: flex-end; width: 100%;");

            builder.OpenComponent<RadzenButton>(2);
            builder.AddComponentParameter(3, "class", "btn");
            builder.AddComponentParameter(4, "Text", "Cancel");
            builder.AddComponentParameter(5, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelClick));
            builder.CloseComponent();

            builder.OpenComponent<RadzenButton>(6);
            builder.AddComponentParameter(7, "class", "btn");
            builder.AddComponentParameter(8, "Text", "ChangePlan");
            builder.AddComponentParameter(9, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, ChangePlanClick));
            // ChangePlan is hidden for "EndUser". It is disabled when Id is "-1" and IsChangePlan
            // is false.
            builder.AddComponentParameter(10, "Visible", RegType != "EndUser");
            builder.AddComponentParameter(11, "Disabled", Id == "-1" && !IsChangePlan);
            builder.CloseComponent();

            builder.OpenComponent<RadzenButton>(12);
            builder.AddComponentParameter(13, "class", "btn");
            builder.AddComponentParameter(14, "Text", "Renewal");
            builder.AddComponentParameter(15, "Variant", Variant.Flat);
            builder.AddComponentParameter(16, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnRenewalClick));
            // Renewal is hidden when Id is "-1" or RegType is "PendingList".
            builder.AddComponentParameter(17, "Visible", !(Id == "-1" || RegType == "PendingList"));
            builder.CloseComponent();

            builder.OpenComponent<RadzenButton>(18);
            builder.AddComponentParameter(19, "class", "btn last-child");
            builder.AddComponentParameter(20, "Variant", Variant.Flat);
            builder.AddComponentParameter(21, "ButtonType", ButtonType.Submit);
            // isBusy comes from the base class, and the private busy field is not used here. While
            // it is true the button shows "Registering...".
            builder.AddComponentParameter(22, "IsBusy", isBusy);
            builder.AddComponentParameter(23, "BusyText", "Registering...");
            // The button text follows the mode. Id "-1" gives "Register". Any other Id gives
            // "Continue" when RegType is "PendingList" and "Update" otherwise.
            builder.AddComponentParameter(24, "Text", Id == "-1" ? "Register" : RegType == "PendingList" ? "Continue" : "Update");
            // For Id "-1" the button is enabled only after the terms box is ticked. For other Ids
            // it is enabled only while RegChecked is false.
            builder.AddComponentParameter(25, "Disabled", Id == "-1" ? !RegChecked : RegChecked);
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// A null content writes an empty row, with no ChildContent attribute added.
        /// </summary>
        private static void Row(RenderTreeBuilder builder, RenderFragment content)
        {
            builder.OpenComponent<RadzenRow>(0);
            if (content != null)
            {
                builder.AddAttribute(1, "ChildContent", content);
            }
            builder.CloseComponent();
        }

        /// <summary>
        /// Size is always 12, so a column fills the row below the SM breakpoint. SizeMD, SizeSM and
        /// SizeLG are added only when a value is given, and Visible is written only to hide the
        /// column. Each optional parameter keeps a fixed sequence number, so the diff stays stable
        /// when some are left out.
        /// </summary>
        private static void Column(RenderTreeBuilder builder, int? sizeMd, int? sizeSm, RenderFragment content, bool visible = true, int? sizeLg = null)
        {
            builder.OpenComponent<RadzenColumn>(0);
            builder.AddComponentParameter(1, "Size", 12);
            if (sizeMd.HasValue)
            {
                builder.AddComponentParameter(2, "SizeMD", sizeMd);
            }
            if (sizeSm.HasValue)
            {
                builder.AddComponentParameter(3, "SizeSM", sizeSm);
            }
            if (sizeLg.HasValue)
            {
                builder.AddComponentParameter(4, "SizeLG", sizeLg);
            }
            if (!visible)
            {
                builder.AddComponentParameter(5, "Visible", false);
            }
            if (content != null)
            {
                builder.AddAttribute(6, "ChildContent", content);
            }
            builder.CloseComponent();
        }

        /// <summary>
        /// The Component argument links the label to the input with that name. Style, id and
        /// Visible are added only when they differ from the defaults, each at its own fixed
        /// sequence.
        /// </summary>
        private static void Label(RenderTreeBuilder builder, string component, string text, string style = null, bool visible = true, string id = null)
        {
            builder.OpenComponent<RadzenLabel>(0);
            builder.AddComponentParameter(1, "class", "lbl");
            builder.AddComponentParameter(2, "Component", component);
            builder.AddComponentParameter(3, "Text", text);
            if (style != null)
            {
                builder.AddComponentParameter(4, "Style", style);
            }
            if (id != null)
            {
                builder.AddComponentParameter(5, "id", id);
            }
            if (!visible)
            {
                builder.AddComponentParameter(6, "Visible", false);
            }
            builder.CloseComponent();
        }

        /// <summary>
        /// Writes a red ValidationMessage for the given string property. With inSpan true it is
        /// wrapped in a span element, and the fixed sequences 30 to 33 stay clear of the 0 to 24
        /// range the field builders use.
        /// </summary>
        private static void ValidationFor(RenderTreeBuilder builder, Expression<Func<string>> field, bool inSpan = false)
        {
            if (inSpan)
            {
                builder.OpenElement(30, "span");
            }
            builder.OpenComponent<ValidationMessage<string>>(31);
            builder.AddAttribute(32, "style", "color:red;");
            builder.AddComponentParameter(33, "For", field);
            builder.CloseComponent();
            if (inSpan)
            {
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Writes three consecutive parameters, Data, ValueProperty and TextProperty, starting at
        /// the given sequence. Callers must leave sequence+1 and sequence+2 free.
        /// </summary>
        private static void AddData(RenderTreeBuilder builder, int sequence, object data, string valueProperty, string textProperty)
        {
            builder.AddComponentParameter(sequence, "Data", data);
            builder.AddComponentParameter(sequence + 1, "ValueProperty", valueProperty);
            builder.AddComponentParameter(sequence + 2, "TextProperty", textProperty);
        }

        /// <summary>
        /// Turns on clear, filtering and case-insensitive filtering, and takes three sequence
        /// numbers starting at the given one.
        /// </summary>
        private static void AddFiltering(RenderTreeBuilder builder, int sequence)
        {
            builder.AddComponentParameter(sequence, "AllowClear", true);
            builder.AddComponentParameter(sequence + 1, "AllowFiltering", true);
            builder.AddComponentParameter(sequence + 2, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        }

        /// <summary>
        /// Each ValueChanged callback is created with this page as receiver. After the setter
        /// stores the value the page re-renders, so lookups that depend on it, such as the plan
        /// details card, update. The call takes three sequence numbers starting at the given one.
        /// </summary>
        private void Bind(RenderTreeBuilder builder, int sequence, string value, Action<string> setter, Expression<Func<string>> expression)
        {
            builder.AddComponentParameter(sequence, "Value", value);
            builder.AddComponentParameter(sequence + 1, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
            builder.AddComponentParameter(sequence + 2, "ValueExpression", expression);
        }

        /// <summary>
        /// Opens a RadzenFileInput&lt;string&gt; at fixed sequences 40 to 44. The selected file's
        /// content reaches the caller's string through the setter passed to Bind.
        /// </summary>
        private void FileInput(RenderTreeBuilder builder, string cssClass, string value, Action<string> setter, Expression<Func<string>> expression)
        {
            builder.OpenComponent<RadzenFileInput<string>>(40);
            builder.AddAttribute(41, "class", cssClass);
            Bind(builder, 42, value, setter, expression);
            builder.CloseComponent();
        }

        /// <summary>
        /// Writes an overline caption at sequences 0 to 3, and BoldValue uses 10 to 12. The two do
        /// not overlap when BuildPlanDetails calls them one after another in the same fragment.
        /// </summary>
        private static void Caption(RenderTreeBuilder builder, string text)
        {
            builder.OpenComponent<RadzenText>(0);
            builder.AddComponentParameter(1, "TextStyle", TextStyle.Overline);
            builder.AddComponentParameter(2, "class", "rz-display-flex rz-mt-4 rz-mb-0");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Takes an object so it can show either a decimal or a string. AddContent writes the
        /// value's text inside a b element.
        /// </summary>
        private static void BoldValue(RenderTreeBuilder builder, object value)
        {
            builder.OpenComponent<RadzenText>(10);
            builder.AddComponentParameter(11, "TextStyle", TextStyle.Body1);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(0, "b");
                content.AddContent(1, value);
                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
