#!/bin/bash
# Builds the site, then serves it on 127.0.0.1:8080 with the geocoding stand-in on 127.0.0.1:8081.
cd "$(dirname "$0")"
mkdir -p src/bin
mcs -t:library -out:src/bin/GeocodingService.dll -r:System.Web -r:System.Web.Mvc -r:Microsoft.CSharp -recurse:'src/*.cs' || exit 1
node stubs/geocoder.js &
fastcgi-mono-server4 /applications=/:src /socket=tcp:127.0.0.1:9000 &
nginx -p . -c nginx.conf
