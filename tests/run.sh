#!/bin/bash
# Starts the site, then checks each job through nginx with curl; one session in a cookie jar.
cd "$(dirname "$0")/.."
setsid ./start.sh > /tmp/geocoding-site.log 2>&1 &
trap "kill -- -$!" EXIT
url=http://127.0.0.1:8080/Geocode
jar=$(mktemp)
passed=0 failed=0
get() { curl -s -b $jar -c $jar "$@"; }
check() {
  if [[ $3 =~ $2 ]]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL $1: $3"; fi
}
for i in $(seq 120); do get $url/StartGeocode | grep -q 'name="file"' && break; sleep 1; done
check "start page" 'type="file" name="file"' "$(get $url/StartGeocode)"
check "geocode with nothing uploaded" '^[[:space:]]*$' "$(get $url/Geocode)"
printf 'Address,Zip\n1 Main St Denver,80202\n2 Nowhere Rd,00000\n' > $jar.csv
check "upload" '2 records uploaded\.' "$(get -F file=@$jar.csv $url/StartGeocode)"
check "geocode" '2 records geocoded\..*<td>80202</td><td>39\.7491</td><td>-104\.9946</td>.*<td>00000</td><td></td><td></td>' "$(get $url/Geocode)"
echo "$passed passed, $failed failed"
exit $failed
