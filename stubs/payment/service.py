# Stand-in for the payment service that Checkout redirects to (AppSettings TransactionUrl).
# It takes no payment: it shows the order and its total and posts back to the shop's
# OrderComplete.aspx as unpaid (credit_card_processed=N), signed with the shared secret word.
# Arguments: its port, and the shop's address, used when merchant_web_site is not an address.
import hashlib, html, itertools, os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlparse, parse_qs

secret = os.environ.get("PAYMENT_SECRET_WORD", "tango")
numbers = itertools.count(1001)


class Purchase(BaseHTTPRequestHandler):
    def do_GET(self):
        q = {k: v[0] for k, v in parse_qs(urlparse(self.path).query).items()}
        sid, total, order_id = q.get("sid", ""), q.get("total", ""), q.get("cart_order_id", "")
        number = str(next(numbers))
        signed = "1" if q.get("demo") == "Y" else number
        fields = {
            "sid": sid, "order_number": number, "credit_card_processed": "N", "total": total,
            "key": hashlib.md5((secret + sid + signed + total).encode()).hexdigest().upper(),
            "merchant_product_id": order_id, "merchant_web_site": q.get("merchant_web_site", ""),
        }
        inputs = "".join('<input type="hidden" name="%s" value="%s" />' % (k, html.escape(v, True)) for k, v in fields.items())
        site = q.get("merchant_web_site", "")
        action = html.escape((site if site.startswith("http") else sys.argv[2]) + "/OrderComplete.aspx", True)
        body = ('<html><body><h1>Payment</h1><p>Order %s, total %s</p><p>This stand-in takes no payment.</p>'
                '<form method="post" action="%s">%s<input type="submit" value="Return to the shop" /></form>'
                '</body></html>') % (html.escape(order_id), html.escape(total), action, inputs)
        data = body.encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Purchase).serve_forever()
