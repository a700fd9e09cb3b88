# Stand-in for the shop's mail server: an SMTP sink on 127.0.0.1:25 (aiosmtpd) that keeps
# each message it receives as a numbered .eml file in the folder given as its argument.
import asyncio, os, sys
from aiosmtpd.controller import Controller

folder = sys.argv[1]
os.makedirs(folder, exist_ok=True)


class Keep:
    async def handle_DATA(self, server, session, envelope):
        name = os.path.join(folder, "%d.eml" % (len(os.listdir(folder)) + 1))
        with open(name + ".tmp", "wb") as f:
            f.write(b"X-Rcpt-To: " + ", ".join(envelope.rcpt_tos).encode() + b"\r\n")
            f.write(envelope.original_content or envelope.content)
        os.rename(name + ".tmp", name)
        return "250 Message accepted"


controller = Controller(Keep(), hostname="127.0.0.1", port=int(os.environ.get("SMTP_PORT", "25")))
controller.start()
asyncio.get_event_loop().run_forever()
