// Stand-in for the geocoding web service: "latitude,longitude" of the last 5-digit ZIP code in the address.
const http = require('http');
const zipcodes = require('zipcodes');

http.createServer((req, res) => {
  const zips = decodeURIComponent(req.url).match(/\b\d{5}\b/g);
  const place = zips && zipcodes.lookup(zips[zips.length - 1]);
  res.end(place ? place.latitude + ',' + place.longitude : '');
}).listen(8081, '127.0.0.1');
