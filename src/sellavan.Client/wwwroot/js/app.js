// Functions the C# code calls through IJSRuntime.

function base64ToBlob(base64, type) {
    const bytes = Uint8Array.from(atob(base64), c => c.charCodeAt(0));
    return new Blob([bytes], { type: type || "application/octet-stream" });
}

// DownloadFileService: { base64, fileName, type }
window.downloadFromBase64 = function (file) {
    const url = URL.createObjectURL(base64ToBlob(file.base64, file.type));
    const link = document.createElement("a");
    link.href = url;
    link.download = file.fileName;
    document.body.appendChild(link);
    link.click();
    link.remove();
    URL.revokeObjectURL(url);
};

window.showBase64ImageInNewWindow = function (base64) {
    const win = window.open("");
    const img = win.document.createElement("img");
    img.src = "data:image/png;base64," + base64;
    win.document.body.appendChild(img);
};

window.showBase64PdfInNewWindow = function (base64) {
    window.open(URL.createObjectURL(base64ToBlob(base64, "application/pdf")));
};

// MainLayout: calls back when a new service worker has installed while an older one controls the page.
window.registerForUpdateAvailableNotification = function (dotNetRef, methodName) {
    if (!("serviceWorker" in navigator)) {
        return;
    }
    navigator.serviceWorker.register("service-worker.js").then(registration => {
        registration.onupdatefound = () => {
            const worker = registration.installing;
            worker.onstatechange = () => {
                if (worker.state === "installed" && navigator.serviceWorker.controller) {
                    dotNetRef.invokeMethodAsync(methodName);
                }
            };
        };
    });
};
