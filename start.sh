#!/bin/bash
cd "$(dirname "$0")"
mkdir -p src/bin
mcs -t:library -out:src/bin/GeocodingService.dll -r:System.Web -r:System.Web.Mvc -r:Microsoft.CSharp -recurse:'src/*.cs' || exit 1
node stubs/geocoder.js &
fastcgi-mono-server4 /applications=/:src /socket=tcp:127.0.0.1:9000 &
nginx -p . -c nginx.conf
