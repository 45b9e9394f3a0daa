// Stands in for the platform side of MAUI windows and Essentials, in the browser window that shows the main window: opens,
// closes and watches the browser windows of the program's other windows, and serves clipboard, display and browser launch.
window.blazorWebViewHost = (function () {
	const windows = {};
	let host = null;

	function watch(id, w) {
		windows[id] = w;
		const timer = setInterval(function () {
			if (windows[id] !== w) { clearInterval(timer); return; }
			if (w.closed) {
				clearInterval(timer);
				delete windows[id];
				if (host) host.invokeMethodAsync('WindowClosed', id);
			}
		}, 500);
	}

	// A browser that blocks the window gets a link that opens it with a click.
	function offer(id, url, name, features) {
		const link = document.createElement('a');
		link.id = 'blazorwebviewhost-open-' + id;
		link.href = url;
		link.textContent = 'Open window';
		link.style.cssText = 'position:fixed;right:12px;bottom:12px;z-index:3000;padding:6px 12px;background:#fff;border:1px solid #888;';
		link.onclick = function (e) {
			e.preventDefault();
			const w = window.open(url, name, features);
			if (w) { link.remove(); watch(id, w); }
		};
		document.body.appendChild(link);
	}

	return {
		start: function (reference) {
			host = reference;
			const density = window.devicePixelRatio || 1;
			return [screen.width * density, screen.height * density, density];
		},
		open: function (id, url, width, height) {
			const name = 'blazorwebviewhost' + id;
			const features = 'popup,width=' + Math.round(width) + ',height=' + Math.round(height);
			const w = window.open(url, name, features);
			if (w) watch(id, w); else offer(id, url, name, features);
			return true;
		},
		close: function (id) {
			const w = windows[id];
			delete windows[id];
			if (w && !w.closed) w.close();
			const link = document.getElementById('blazorwebviewhost-open-' + id);
			if (link) link.remove();
			return true;
		},
		closeSelf: function () {
			window.close();
			return true;
		},
		launch: function (url) {
			window.open(url, '_blank', 'noopener');
			return true;
		},
		setClipboard: function (text) {
			return navigator.clipboard ? navigator.clipboard.writeText(text).then(function () { return true; }, function () { return false; }) : false;
		},
		getClipboard: function () {
			if (!navigator.clipboard || !navigator.clipboard.readText) return null;
			const timeout = new Promise(function (resolve) { setTimeout(function () { resolve(null); }, 3000); });
			return Promise.race([navigator.clipboard.readText(), timeout]).catch(function () { return null; });
		}
	};
})();
