// Stand-in for the geocoding web service: answers "latitude,longitude" of the address's last 5-digit ZIP code, else nothing.
const http = require('http');
const zipcodes = require('zipcodes');

http.createServer((req, res) => {
  const zips = (new URL(req.url, 'http://127.0.0.1').searchParams.get('address') || '').match(/\b\d{5}\b/g);
  const place = zips && zipcodes.lookup(zips[zips.length - 1]);
  res.end(place ? place.latitude + ',' + place.longitude : '');
}).listen(8081, '127.0.0.1');
