#!/usr/bin/env bash
# The start command: PostgreSQL, the stand-ins, then the server on http://127.0.0.1:5000.
set -euo pipefail
cd "$(dirname "$0")/.."

bash scripts/postgres.sh

# Aadhaar KYC stand-in on http://127.0.0.1:5100 (its one-time codes appear in this output).
dotnet run --project stubs/AadhaarApi &
AADHAAR_PID=$!

# E-mail stand-in: maildev (SMTP on 127.0.0.1:2525, mails readable at http://127.0.0.1:5080).
[ -x .tools/maildev/node_modules/.bin/maildev ] || npm install --prefix .tools/maildev --no-audit --no-fund maildev@3.0.0
.tools/maildev/node_modules/.bin/maildev --ip 127.0.0.1 --smtp 2525 --web-ip 127.0.0.1 --web 5080 &
MAILDEV_PID=$!
trap 'kill $AADHAAR_PID $MAILDEV_PID 2>/dev/null || true' EXIT

python3 - <<'PY'
import json
s = json.load(open("Membership.Server/appsettings.json"))["StaffLogin"]
print(f"Staff login: user name {s['UserName']}, password {s['Password']} (sign in at http://127.0.0.1:5000/login)")
PY

dotnet run --project Membership.Server --urls http://127.0.0.1:5000
