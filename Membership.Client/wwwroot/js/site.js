// Browser helpers the client calls through IJSRuntime.

// Opens Razorpay checkout for an order made by api/Payment/Payments (RazorPayOptionModel, camel-cased)
// and reports back to the [JSInvokable] methods of the calling component.
window.openRazorpayUI = function (model, dotNetHelper) {
    var options = {
        key: model.key,
        amount: model.amountInSubUnits,
        currency: model.currency,
        name: model.name,
        description: model.description,
        image: model.imageLogUrl,
        order_id: model.orderId,
        prefill: {
            name: model.profileName,
            email: model.profileEmail,
            contact: model.profileContact
        },
        notes: model.notes,
        handler: function (response) {
            // Registration and PlanChange take GetSuccessStatus; the public renewal page takes GetPaymentId.
            dotNetHelper.invokeMethodAsync('GetSuccessStatus', response.razorpay_payment_id, response.razorpay_order_id, response.razorpay_signature)
                .catch(function () {
                    return dotNetHelper.invokeMethodAsync('GetPaymentId', response.razorpay_payment_id, response.razorpay_order_id, response.razorpay_signature);
                });
        }
    };
    var rzp = new Razorpay(options);
    rzp.on('payment.failed', function (response) {
        var error = response.error;
        dotNetHelper.invokeMethodAsync('GetFailedStatus', error.description, error.reason, error.metadata.order_id, error.metadata.payment_id)
            .catch(function (e) { console.log(e); });
    });
    rzp.open();
};

// Image picker for the CropImage dialog: #inputImage loads a file into the dialog's image,
// #doneButton returns it (scaled to data-option maxWidth/maxHeight) as a data URL to GetImage.
window.Crop = {
    image: function (dotNetHelper) {
        var input = document.getElementById('inputImage');
        var done = document.getElementById('doneButton');
        if (!input || !done) {
            // Called from OnInitializedAsync, before the dialog is in the DOM.
            setTimeout(function () { window.Crop.image(dotNetHelper); }, 100);
            return;
        }
        var img = document.querySelector('.img-container img');
        input.addEventListener('change', function () {
            if (input.files && input.files[0]) {
                img.src = URL.createObjectURL(input.files[0]);
            }
        });
        done.addEventListener('click', function () {
            var option = JSON.parse(done.getAttribute('data-option') || '{}');
            var scale = Math.min(1, (option.maxWidth || img.naturalWidth) / img.naturalWidth, (option.maxHeight || img.naturalHeight) / img.naturalHeight);
            var canvas = document.createElement('canvas');
            canvas.width = Math.round(img.naturalWidth * scale);
            canvas.height = Math.round(img.naturalHeight * scale);
            canvas.getContext('2d').drawImage(img, 0, 0, canvas.width, canvas.height);
            dotNetHelper.invokeMethodAsync('GetImage', canvas.toDataURL('image/png'));
        });
    }
};

// Prints one element (by CSS selector) with the page's styles.
window.printComponent = function (selector) {
    var element = document.querySelector(selector);
    if (!element) return;
    var styles = Array.from(document.querySelectorAll('link[rel="stylesheet"], style'))
        .map(function (s) { return s.outerHTML; }).join('');
    var win = window.open('', '_blank');
    win.document.write('<html><head><base href="' + document.baseURI + '">' + styles + '</head><body>' + element.outerHTML + '</body></html>');
    win.document.close();
    win.onload = function () { win.focus(); win.print(); win.close(); };
};
