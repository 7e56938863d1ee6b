#!/bin/bash
# Stand-in for the receipt printer, for running on Linux/Mono: a CUPS queue that writes PDFs
# (Debian packages cups and printer-driver-cups-pdf, installed beforehand; this script installs
# nothing). Starts cupsd if it is not running, adds the queue and prints where the PDFs land.
# Usage: stubs/printer/setup-printer.sh [queue name, default PDF]
# Then set NomeImpressora in the settings to that queue name.
set -e
FILA="${1:-PDF}"
export LC_ALL=C
rodando() { lpstat -r 2>/dev/null | grep -q "is running"; }

if ! rodando; then
    if command -v systemctl >/dev/null 2>&1 && systemctl is-system-running >/dev/null 2>&1; then
        systemctl start cups
    else
        cupsd
    fi
    for i in $(seq 1 30); do
        rodando && break
        sleep 0.5
    done
fi
rodando || { echo "cupsd não iniciou" >&2; exit 1; }

if ! lpstat -p "$FILA" >/dev/null 2>&1; then
    PPD="$(lpinfo -m | grep -i 'cups-pdf' | head -n 1 | cut -d' ' -f1)"
    [ -n "$PPD" ] || { echo "PPD do cups-pdf não encontrado (printer-driver-cups-pdf instalado?)" >&2; exit 1; }
    lpadmin -p "$FILA" -v cups-pdf:/ -E -m "$PPD"
fi
cupsenable "$FILA"
cupsaccept "$FILA"

# Where cups-pdf writes: the "Out" line of cups-pdf.conf, ${HOME} being the home of the user
# who prints; jobs without a known user go to the AnonDirName directory.
OUT="$(sed -n 's/^[[:space:]]*Out[[:space:]]\+//p' /etc/cups/cups-pdf.conf | tail -n 1)"
OUT="${OUT:-/var/spool/cups-pdf/\${USER\}}"
ANON="$(sed -n 's/^[[:space:]]*AnonDirName[[:space:]]\+//p' /etc/cups/cups-pdf.conf | tail -n 1)"
ANON="${ANON:-/var/spool/cups-pdf/ANONYMOUS}"
HOMEU="$(getent passwd "$(id -un)" | cut -d: -f6)"
echo "Fila '$FILA' pronta (NomeImpressora=$FILA)."
echo "PDFs em: ${OUT//\$\{HOME\}/$HOMEU} (usuário $(id -un)); trabalhos anônimos em $ANON"
