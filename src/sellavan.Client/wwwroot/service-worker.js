// Changing this file makes the browser install a new worker, which the page reports as a new version.
const version = "1";

self.addEventListener("install", () => self.skipWaiting());
self.addEventListener("activate", event => event.waitUntil(self.clients.claim()));
