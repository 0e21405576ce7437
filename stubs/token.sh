#!/usr/bin/env bash
# Stand-in for the outside sign-in service: prints an HS256 JWT for the user id given (default 1),
# signed with the Jwt:Key, Jwt:Issuer and Jwt:Audience of src/appsettings.json, valid one hour.
python3 - "${1:-1}" "$(dirname "$0")/../src/appsettings.json" <<'PY'
import base64, hashlib, hmac, json, sys, time
jwt = json.load(open(sys.argv[2]))["Jwt"]
encode = lambda data: base64.urlsafe_b64encode(json.dumps(data).encode()).rstrip(b"=").decode()
now = int(time.time())
body = encode({"alg": "HS256", "typ": "JWT"}) + "." + encode({"sub": sys.argv[1], "iss": jwt["Issuer"], "aud": jwt["Audience"], "iat": now, "nbf": now, "exp": now + 3600})
signature = hmac.new(jwt["Key"].encode(), body.encode(), hashlib.sha256).digest()
print(body + "." + base64.urlsafe_b64encode(signature).rstrip(b"=").decode())
PY
