<%@ Page Inherits="System.Web.Mvc.ViewPage" %>
<p><%: TempData["message"] %></p>
<form method="post" enctype="multipart/form-data"><input type="file" name="file"> <input type="submit" value="Upload"></form>
<button onclick="geocode()">Geocode</button> <a href="CancelProcess">Cancel</a>
<p id="progress"></p>
<div id="result"></div>
<script>
function geocode() {
  var poll = setInterval(() => fetch('CheckStatus').then(r => r.json()).then(s => progress.textContent = s.statusMessage), 1000);
  fetch('Geocode').then(r => r.text()).then(h => { clearInterval(poll); result.innerHTML = h; });
}
</script>
