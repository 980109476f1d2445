#!/bin/bash
cd "$(dirname "$0")/.."
setsid ./start.sh &
trap "kill -- -$!" EXIT
jar=$(mktemp)
passed=0 failed=0
get() { curl -s -b $jar -c $jar "${@:2}" http://127.0.0.1:8080/Geocode/$1; }
check() {
  if [[ $2 =~ $1 ]]; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL $1: $2"; fi
}
for i in $(seq 120); do page=$(get StartGeocode); [[ $page =~ 'name="file"' ]] && break; sleep 1; done
check 'name="file"' "$page"
check '^[[:space:]]*$' "$(get Geocode)"
printf 'Address,Zip\n1 Main St Denver,80202\n2 Nowhere Rd,00000\n' > $jar.csv
check '2 records uploaded\.' "$(get StartGeocode -F file=@$jar.csv)"
check '2 records geocoded\..*80202</td><td>39\.7491</td><td>-104\.9946<.*00000</td><td></td><td></td>' "$(get Geocode)"
check 'No process running\.' "$(get CancelProcess)"
(echo Zip; yes 80202 | head -10000) > $jar.csv
get StartGeocode -F file=@$jar.csv > /dev/null
get Geocode > $jar.out &
sleep 2
check 'Progress: [0-9]+%' "$(get CheckStatus)"
check 'Process has been canceled\.' "$(get CancelProcess)"
wait $!
check 'Operation has been cancelled' "$(cat $jar.out)"
check 'name="file"' "$(get StartGeocode)"
echo "$passed passed, $failed failed"
exit $failed
