/*
 * Checks the FluentValidation validators of the membership view models by running each one on
 * hand-built models and comparing the failures. Errors turns a result into "PropertyName:Message"
 * strings, so each assertion names both the property path and the message. Rules on nested objects
 * show as dotted paths such as fentetorUser.Password. Where Assert.Equal compares whole arrays,
 * the strings must appear in the order the validator reports them, so those checks also pin down
 * the rule order.
 */
using FluentValidation;
using Membership.ViewModel.Models;
using Xunit;

namespace Membership.ViewModel.Tests
{
    public class ValidatorTests
    {
        /// <summary>
        /// Example: an AcMast with no Name gives "acMast.Name:Required".
        /// </summary>
        private static string[] Errors<T>(AbstractValidator<T> validator, T model) =>
            validator.Validate(model).Errors.Select(e => e.PropertyName + ":" + e.ErrorMessage).ToArray();

        [Fact]
        public void FentetorUser_requires_names_password_and_matching_confirmation()
        {
            var validator = new FentetorUserModelValidator();
            // A fully valid user comes first, so each later failure can be traced to the one field
            // changed.
            var user = new FentetorUser { AppUserName = "staff", FullName = "Staff One", MobileNo = "9876543210", Password = "Pass@123", ConfirmPassword = "Pass@123" };
            Assert.Empty(Errors(validator, new FentetorUserModel { fentetorUser = user }));

            // Only MobileNo is set, to five digits, so it fails on format while the other fields
            // fail as missing.
            var empty = Errors(validator, new FentetorUserModel { fentetorUser = new FentetorUser { MobileNo = "98765" } });
            Assert.Contains("fentetorUser.AppUserName:Required", empty);
            Assert.Contains("fentetorUser.FullName:Required", empty);
            // For the mobile number only the property is checked, not the wording of its message.
            Assert.Contains(empty, e => e.StartsWith("fentetorUser.MobileNo:"));
            Assert.Contains("fentetorUser.Password:Include UpperCase,Numbers and Special character", empty);

            user.ConfirmPassword = "Other@123";
            // A mismatched confirmation is the only error, and a null confirmation gives the same
            // message instead of a separate Required.
            Assert.Equal(new[] { "fentetorUser.ConfirmPassword:Password and Confirm Password must be same" }, Errors(validator, new FentetorUserModel { fentetorUser = user }));
            user.ConfirmPassword = null;
            Assert.Equal(new[] { "fentetorUser.ConfirmPassword:Password and Confirm Password must be same" }, Errors(validator, new FentetorUserModel { fentetorUser = user }));
        }

        [Fact]
        public void GenerateMemCard_requires_twelve_digit_aadhaar_and_mobile_of_ten_to_twelve()
        {
            var validator = new GenerateMemCardValidator();
            Assert.Empty(Errors(validator, new GenerateMemCard { Mobile = "9876543210", AdharNo = "123412341234" }));
            // Take(2) checks only the first two failures, so empty fields may raise further
            // messages after Required.
            Assert.Equal(new[] { "Mobile:Required", "AdharNo:Required" }, Errors(validator, new GenerateMemCard { Mobile = "", AdharNo = "" }).Take(2));
            // Here the Aadhaar failure is reported before the mobile one, the reverse of the
            // Required order above.
            Assert.Equal(new[] { "AdharNo:Enter 12 digit Adhar Number", "Mobile:Enter valid Mobile number" }, Errors(validator, new GenerateMemCard { Mobile = "98765", AdharNo = "1234" }));
            // Thirteen digits fail just as too few do, which caps the mobile number at twelve
            // digits.
            Assert.Equal(new[] { "AdharNo:Enter 12 digit Adhar Number", "Mobile:Enter valid Mobile number" }, Errors(validator, new GenerateMemCard { Mobile = "9876543210123", AdharNo = "1234123412345" }));
        }

        [Fact]
        public void AcMast_requires_name_mobile_and_email_which_must_be_valid()
        {
            var validator = new AcMastModelValidator();
            Assert.Empty(Errors(validator, new AcMastModel { acMast = new AcMast { Name = "Ravi", MobileNo = "9876543210", Email = "ravi@example.com" } }));
            // With all three fields missing, the failures come in the order Name, Email, MobileNo.
            Assert.Equal(new[] { "acMast.Name:Required", "acMast.Email:Required", "acMast.MobileNo:Required" }, Errors(validator, new AcMastModel { acMast = new AcMast() }));
            // Only the malformed email fails; the name and mobile number are valid.
            Assert.Equal(new[] { "acMast.Email:Invalid Email" }, Errors(validator, new AcMastModel { acMast = new AcMast { Name = "Ravi", MobileNo = "9876543210", Email = "ravi" } }));
        }

        [Fact]
        public void PartyMast_requires_the_registration_forms_starred_fields_and_a_valid_email()
        {
            var validator = new PartyMastModelValidator();
            // Every starred field of the form is filled, including the relation and a twelve-digit
            // Aadhaar inside PartyExtra.
            var party = new PartyMast { Name = "Ravi", Pname = "Mohan", Prelation = "S", sex = "M", MobileNo = "9876543210", Add1 = "Car Street", VillageId = "#PLACEV1", Email = "ravi@example.com", PartyExtra = new PartyExtra { AadharIdNo = "123412341234" } };
            Assert.Empty(Errors(validator, new PartyMastModel { partyMast = party }));

            (party.Name, party.Email, party.PartyExtra.AadharIdNo) = ("", "ravi", "1234");
            // Three fields are broken at once, and each gives exactly one message in this order.
            Assert.Equal(new[] { "partyMast.Name:Required", "partyMast.PartyExtra.AadharIdNo:Enter 12 digit Adhar Number", "partyMast.Email:Invalid Email" }, Errors(validator, new PartyMastModel { partyMast = party }));

            party.PartyExtra = null; // no extra details: the Aadhaar number is required, not a crash
            // Contains is used instead of Equal because the name and email from the previous step
            // still fail as well.
            Assert.Contains("partyMast.PartyExtra.AadharIdNo:Required", Errors(validator, new PartyMastModel { partyMast = party }));
        }

        [Fact]
        public void Alldbmast_requires_name_and_value()
        {
            var validator = new AlldbmastValidator();
            Assert.Empty(Errors(validator, new Alldbmast { name = "Occupation", anyvalue = "OC" }));
            // An empty model gives exactly these two messages and nothing else.
            Assert.Equal(new[] { "name:Enter the Name", "anyvalue:Enter the Id" }, Errors(validator, new Alldbmast()));
        }

        [Fact]
        public void AspNetUser_requires_indian_mobile_and_matching_passwords()
        {
            var validator = new AspNetUserValidator();
            var user = new AspNetUser { UserName = "staff", PhoneNumber = "9876543210", PasswordHash = "Pass@123", ConfirmPassword = "Pass@123" };
            Assert.Empty(Errors(validator, user));
            // On an empty user each of the four fields reports Required, in this order.
            Assert.Equal(new[] { "UserName:Required", "PhoneNumber:Required", "PasswordHash:Required", "ConfirmPassword:Required" }, Errors(validator, new AspNetUser()));

            // A ten-digit number starting with 5 is rejected as a mobile number, while the one
            // starting with 9 above passes.
            user.PhoneNumber = "5876543210";
            user.ConfirmPassword = "Other@123";
            Assert.Equal(new[] { "PhoneNumber:Invalid Mobile Number", "ConfirmPassword:Password and Confirm Password must be same" }, Errors(validator, user));
        }
    }
}
