/*
 * Runs a client page component without rendering it. It creates the page, fills its [Inject]
 * properties from the browser's services by type, and reaches the page's handlers, fields and
 * properties by reflection whatever their access. Dialogs go to a DialogService subclass that
 * records each one in Dialogs and answers it at once.
 */
using System.Reflection;
using Membership.Client.Services;
using Microsoft.AspNetCore.Components;
using Radzen;

namespace Membership.Server.Tests
{
    // A client page itself run against the server: its [Inject] services are the browser's, its dialogs are kept
    // (title: message, or title: component) and answered at once, and its handlers are called as its form calls them.
    public class PageRun<T> where T : ComponentBase, new()
    {
        public T Page { get; } = new T();
        public List<string> Dialogs { get; } = new();

        public PageRun(Browser browser)
        {
            // Candidates are tried in this order, and the first one assignable to the property's
            // type is used. An [Inject] property that no candidate fits is left unset.
            object[] services = { browser.UI, browser.StaffUI, browser.Navigation, new Answered(browser.Navigation, Dialogs) };
            // Non-public properties are searched too, so private [Inject] properties are filled as
            // well.
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (property.IsDefined(typeof(InjectAttribute)) && services.FirstOrDefault(property.PropertyType.IsInstanceOfType) is object service)
                    property.SetValue(Page, service);
        }

        // A handler (any access), awaited.
        public async Task Call(string method, params object[] args) =>
            await (Task)typeof(T).GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Page, args);

        // A field or property the form binds (any access).
        public void Set(string member, object value)
        {
            // Searches instance members of any access, so the form's private fields can be set.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // A name with no matching field falls through to GetProperty. A name that is neither a
            // field nor a property makes GetProperty return null, and the SetValue call then
            // throws.
            if (typeof(T).GetField(member, flags) is FieldInfo field)
                field.SetValue(Page, value);
            else
                typeof(T).GetProperty(member, flags).SetValue(Page, value);
        }

        public object Get(string member)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Uses the same lookup order as Set: the field first, then the property.
            return typeof(T).GetField(member, flags) is FieldInfo field ? field.GetValue(Page) : typeof(T).GetProperty(member, flags).GetValue(Page);
        }

        /// <summary>
        /// Overrides Alert and OpenAsync so that nothing is displayed: each call is logged into the
        /// shared Dialogs list and resolved at once.
        /// </summary>
        private class Answered(NavigationManager navigation, List<string> shown) : DialogService(navigation, null)
        {
            public override Task<bool?> Alert(string message = "", string title = "Message", AlertOptions options = null, CancellationToken? cancellationToken = null)
            {
                shown.Add(title + ": " + message);
                // Every alert is answered with true, so a page awaiting the result carries on as
                // if it had been confirmed.
                return Task.FromResult<bool?>(true);
            }

            public override Task<dynamic> OpenAsync<TDialog>(string title, Dictionary<string, object> parameters = null, DialogOptions options = null)
            {
                shown.Add(title + ": " + typeof(TDialog).Name);
                // Every component dialog resolves to null, as if it had been closed without a
                // result. It is logged as the title followed by the component type's name.
                return Task.FromResult<dynamic>(null);
            }
        }
    }
}
