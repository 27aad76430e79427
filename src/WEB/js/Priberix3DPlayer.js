// Stand-in for the web 3D player script, which is not part of this project: it shows an empty box where the player goes.
function CreatePriberix3DPlayer(id, width, height, version, tell) {
	document.write('<div id="' + id + '" class="player" style="width:' + width + 'px; height:' + height + 'px;">3D web player not included</div>');
}
