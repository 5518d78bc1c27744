// Stand-in for Razorpay's checkout script (checkout.js), which can't be reached here.
// Same surface as the real one: new Razorpay(options), .on('payment.failed', fn), .open().
// Every payment is reported as failed through the 'payment.failed' callback, with the
// error fields the real script sends; options.handler (success) is never called.
(function () {
    function Razorpay(options) {
        this.options = options || {};
        this.handlers = {};
    }

    Razorpay.prototype.on = function (event, handler) {
        this.handlers[event] = handler;
    };

    Razorpay.prototype.open = function () {
        var options = this.options;
        var failed = this.handlers['payment.failed'];
        var paymentId = 'pay_' + Math.random().toString(36).slice(2, 16);

        var overlay = document.createElement('div');
        overlay.id = 'razorpay-stand-in';
        overlay.setAttribute('style', 'position:fixed;inset:0;background:rgba(0,0,0,.5);display:flex;align-items:center;justify-content:center;z-index:10000');
        overlay.innerHTML = '<div style="background:#fff;padding:1.5rem;border-radius:6px;min-width:280px;font-family:sans-serif">' +
            '<h3 style="margin-top:0">Razorpay (test stand-in)</h3>' +
            '<p>Order ' + (options.order_id || '') + ', amount ' + ((options.amount || 0) / 100) + ' ' + (options.currency || '') + '</p>' +
            '<p>Payment failed.</p><button type="button">Close</button></div>';
        overlay.querySelector('button').onclick = function () { overlay.remove(); };
        document.body.appendChild(overlay);

        if (failed) {
            setTimeout(function () {
                failed({
                    error: {
                        code: 'BAD_REQUEST_ERROR',
                        description: 'Payment failed',
                        source: 'customer',
                        step: 'payment_authorization',
                        reason: 'payment_failed',
                        metadata: { order_id: options.order_id, payment_id: paymentId }
                    }
                });
            }, 0);
        }
    };

    window.Razorpay = Razorpay;
})();
