/*
 * Dialog code that lets a user pick parts suppliers for a dossier and then authorizes the
 * repairer's damage estimate, creates the parts order and sends mail, reporting each step through
 * snackbars. Initialization loads the view model and its supplier list. Each change to the
 * supplier selection keeps the view model's SuppliersOrders in step with the chosen set by adding
 * and removing orders. The create handler runs its steps in order, stops after a failed
 * authorization, and closes the dialog with an Ok result on every path that returns normally.
 */
using sellavan.Client.Services;
using sellavan.Client.ViewModels;
using sellavan.Shared.HttpRequestModels.Orders;
using sellavan.Shared.Models;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace sellavan.Client.Components;

public partial class CreatePartsOrderDialogComponent : ComponentBase
{
    [Inject] ICreatePartsOrderViewModel CreatePartsOrderViewModel { get; set; }
    [Inject] IDossierDetailViewModel DossierDetailViewModel { get; set; }
    [Inject] IRepairerService RepairerService { get; set; }

    [Inject] ISnackbar Snackbar { get; set; }

    [CascadingParameter] MudDialogInstance MudDialog { get; set; }

    [Parameter] public string DossierId { get; set; }
    [Parameter] public int RepairerId { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Awaited one after the other, so suppliers are fetched only once initialization has
        // finished.
        await CreatePartsOrderViewModel.Initialize();
        await CreatePartsOrderViewModel.RetrieveSuppliersAsync();
    }

    async Task OnSuppliersChanged(HashSet<PartsOrderSupplier> selectedPartsOrderSuppliers)
    {
        foreach (var supplier in selectedPartsOrderSuppliers)
        {
            // Only suppliers without an entry get a new order, so a supplier that was already
            // selected keeps its existing order.
            if (!CreatePartsOrderViewModel.SuppliersOrders.ContainsKey(supplier))
            {
                await CreatePartsOrderViewModel.AddOrder(supplier, DossierId);
            }
        }

        // Drops entries whose supplier is no longer selected; going from {A, B} to {B} adds
        // nothing and removes A.
        var partsOrdersToRemove = CreatePartsOrderViewModel.SuppliersOrders.Where(e => !selectedPartsOrderSuppliers.Contains(e.Key));

        foreach (var item in partsOrdersToRemove)
        {
            await CreatePartsOrderViewModel.RemoveOrder(item.Key);
        }

        StateHasChanged();
    }

    async Task Submit()
    {
        MudDialog.Close(DialogResult.Ok(true));
    }

    void Cancel() => MudDialog.Cancel();

    async Task OnCreateOrderHandler(CreatePartsOrderRequestModel model)
    {
        StringJsonResult authorizeDamageEstimateJsonResult = await CreatePartsOrderViewModel.AuthorizeDamageEstimate(model.RepairerDossierId);

        // Counts as failure only when there is a message and ErrorLevel is above zero; a positive
        // level with a blank Result carries on.
        if (!string.IsNullOrWhiteSpace(authorizeDamageEstimateJsonResult.Result) && authorizeDamageEstimateJsonResult.ErrorLevel > 0)
        {
            Snackbar.Add(authorizeDamageEstimateJsonResult.Result, Severity.Error);
            MudDialog.Close(DialogResult.Ok(true));
            return;
        }

        var repairer = await RepairerService.GetRepairer(RepairerId);

        Snackbar.Add($"Validato il preventivo del riparatore {repairer.Name}", Severity.Success);

        StringJsonResult createOrderJsonResult = await CreatePartsOrderViewModel.CreateOrder(model);

        // ErrorLevel above 1 is an error and skips the mail. Level 0 reports success and level 1
        // shows Result as a warning, and both then send mail.
        if (createOrderJsonResult.ErrorLevel > 1)
        {
            Snackbar.Add(createOrderJsonResult.Result, Severity.Error);
        }
        else
        {
            if (createOrderJsonResult.ErrorLevel == 0)
            {
                Snackbar.Add("Ordine creato", Severity.Success);
            }
            else
            {
                Snackbar.Add(createOrderJsonResult.Result, Severity.Warning);
            }

            StringJsonResult sendMailResult = await CreatePartsOrderViewModel.SendMail(model.RepairerDossierId);

            // A mail problem is only shown as a warning and does not stop the dialog from closing.
            if (!string.IsNullOrWhiteSpace(sendMailResult.Result) && sendMailResult.ErrorLevel > 0)
            {
                Snackbar.Add(sendMailResult.Result, Severity.Warning);
            }
        }

        MudDialog.Close(DialogResult.Ok(true));
    }
}
