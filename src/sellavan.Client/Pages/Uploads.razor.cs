/*
 * Renders an authorized page at /uploads with two CSV upload buttons, each wired to its own
 * handler. A chosen file is read whole into memory, converted to Base64 and sent through an
 * injected service: vehicle info goes to the vehicle service, and PO files go to the dossier
 * service along with the file name. The Result string that comes back decides which snackbar
 * message appears.
 */
using sellavan.Client.Services;
using sellavan.Shared;
using sellavan.Shared.HttpRequestModels;
using sellavan.Shared.HttpRequestModels.Vehicles;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace sellavan.Client.Pages
{
    [Authorize]
    [Route("/uploads")]
    public class Uploads : ComponentBase
    {
        /// <summary>
        /// SVG path markup passed as StartIcon to every button built by UploadButton.
        /// </summary>
        private const string UploadIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19.35 10.04C18.67 6.59 15.64 4 12 4 9.11 4 6.6 5.64 5.35 8.04 2.34 8.36 0 10.91 0 14c0 3.31 2.69 6 6 6h13c2.76 0 5-2.24 5-5 0-2.64-2.05-4.78-4.65-4.96zM14 13v4h-4v-4H7l5-5 5 5h-3z\"/>";

        [Inject] IDossierService DossierService { get; set; }
        [Inject] IVehicleService VehicleService { get; set; }

        [Inject] ISnackbar Snackbar { get; set; }

        /// <summary>
        /// Handles the first upload control. The buffer is sized from file.Size, and
        /// ReadExactlyAsync must fill it completely or it throws. OpenReadStream caps the read at
        /// 2097152 bytes (2 MiB), so a larger file throws before anything is sent.
        /// </summary>
        private async Task OtherVehicleInfoUploadFile(IBrowserFile file)
        {
            // create data byte array variable
            byte[]? myByteArray = new byte[file.Size];
            // call file read method and pass data to variable
            await using (var stream = file.OpenReadStream(maxAllowedSize: 2097152))
                await stream.ReadExactlyAsync(myByteArray);
            // parse in base64string
            string base64File = System.Convert.ToBase64String(myByteArray);


            UploadOtherVehicleInfoCsvModel model = new UploadOtherVehicleInfoCsvModel()
            {
                Base64File = base64File
            };

            var res = await VehicleService.UploadOtherVehicleInfo(model);

            // A null or blank Result counts as success and shows the fixed confirmation. Any other
            // text is shown as it is, also with Info severity.
            if (!string.IsNullOrWhiteSpace(res.Result))
            {
                Snackbar.Add(res.Result, Severity.Info);
            }
            else
                Snackbar.Add("File inviato correttamente.", Severity.Info);
        }

        /// <summary>
        /// Reads the file the same way as OtherVehicleInfoUploadFile, but the model also carries
        /// the browser-reported file name.
        /// </summary>
        private async Task PO_UploadFile(IBrowserFile file)
        {
            // create data byte array variable
            byte[]? myByteArray = new byte[file.Size];
            // call file read method and pass data to variable
            await using (var stream = file.OpenReadStream(maxAllowedSize: 2097152))
                await stream.ReadExactlyAsync(myByteArray);
            // parse in base64string
            string base64File = System.Convert.ToBase64String(myByteArray);


            UploadPO_Model model = new UploadPO_Model()
            {
                Name = file.Name,
                Base64File = base64File
            };

            var res = await DossierService.UploadPO(model);

            if (!string.IsNullOrWhiteSpace(res.Result))
            {
                Snackbar.Add(res.Result, Severity.Info);
            }
            else
                Snackbar.Add("File inviato correttamente.", Severity.Info);
        }

        /// <summary>
        /// Sequence numbers are constants per call site so Blazor's diff can match frames between
        /// renders. Changing them or reusing them inside one builder breaks that matching.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Uploads</h3>\r\n\r\n\r\n");

            // With IBrowserFile as the type argument, FilesChanged delivers a single file to the
            // handler.
            builder.OpenComponent<MudFileUpload<IBrowserFile>>(1);
            builder.AddAttribute(2, "Accept", ".csv");
            builder.AddAttribute(3, "FilesChanged", EventCallback.Factory.Create<IBrowserFile>(this, OtherVehicleInfoUploadFile));
            builder.AddAttribute(4, "MaximumFileCount", 100);
            builder.AddAttribute(5, "ActivatorContent", UploadButton("Altre info veicoli"));
            builder.CloseComponent();

            builder.AddMarkupContent(6, "\r\n");

            builder.OpenComponent<MudFileUpload<IBrowserFile>>(7);
            builder.AddAttribute(8, "Accept", ".csv");
            builder.AddAttribute(9, "FilesChanged", EventCallback.Factory.Create<IBrowserFile>(this, PO_UploadFile));
            builder.AddAttribute(10, "MaximumFileCount", 100);
            builder.AddAttribute(11, "ActivatorContent", UploadButton("PO"));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the button for a file upload; MudFileUpload opens the browser's file picker when
        /// its activator is clicked.
        /// </summary>
        private static RenderFragment UploadButton(string label) => buttonBuilder =>
        {
            buttonBuilder.OpenComponent<MudButton>(0);
            buttonBuilder.AddAttribute(2, "Variant", Variant.Filled);
            buttonBuilder.AddAttribute(3, "Color", Color.Primary);
            buttonBuilder.AddAttribute(4, "StartIcon", UploadIcon);
            // The label becomes the button's child content, wrapped in the surrounding whitespace
            // that is added to it.
            buttonBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.AddMarkupContent(7, "\r\n            " + label + "\r\n        ");
            }));
            buttonBuilder.CloseComponent();
        };
    }
}
