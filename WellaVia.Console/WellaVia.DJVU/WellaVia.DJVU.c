/*
 * WellaVia.DJVU.c -- the product's own DjVu page library ("WellaVia.DJVU.dll"),
 * written in C on top of DjVuLibre's ddjvuapi.
 *
 * It exports the eight functions that WellaVia.Console's DJVUControllerComponent
 * P/Invokes: OpenDocument, CloseDocument, GetPageCount, LoadPages,
 * GetPageSize, GetPageGamma, GetPageDPI and GetPageBitmapData.
 * One document is open at a time; page indexes are 0-based; C# bool is
 * returned as a 4-byte int (1 = true, 0 = false).  All calls are serialised
 * by one mutex, so they may come from several threads at once.
 *
 * Build (Linux/Mono):
 *   gcc -shared -fPIC -O2 -o libWellaVia.DJVU.so WellaVia.DJVU.c -ldjvulibre -lpthread
 */

#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include <pthread.h>
#include <libdjvu/ddjvuapi.h>

#define EXPORT __attribute__((visibility("default")))

typedef struct { int cx; int cy; } SIZE;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static ddjvu_context_t *ctx = NULL;
static ddjvu_document_t *doc = NULL;

/* Pop every pending message; if wait is set, block for at least one first.
   Caller holds the lock. */
static void handle_messages(int wait)
{
    const ddjvu_message_t *msg;
    if (wait)
        ddjvu_message_wait(ctx);
    while ((msg = ddjvu_message_peek(ctx)) != NULL) {
        if (msg->m_any.tag == DDJVU_ERROR)
            fprintf(stderr, "WellaVia.DJVU: %s\n",
                    msg->m_error.message ? msg->m_error.message : "error");
        ddjvu_message_pop(ctx);
    }
}

static int valid_page(int pageIndex)
{
    return doc != NULL && pageIndex >= 0 &&
           pageIndex < ddjvu_document_get_pagenum(doc);
}

/* Create a page job and wait until it is fully decoded; NULL on failure. */
static ddjvu_page_t *decode_page(int pageIndex)
{
    ddjvu_page_t *page = ddjvu_page_create_by_pageno(doc, pageIndex);
    if (page == NULL)
        return NULL;
    while (!ddjvu_page_decoding_done(page))
        handle_messages(1);
    handle_messages(0);
    if (ddjvu_page_decoding_error(page)) {
        ddjvu_page_release(page);
        return NULL;
    }
    return page;
}

static int get_info(int pageIndex, ddjvu_pageinfo_t *info)
{
    ddjvu_status_t r;
    if (!valid_page(pageIndex))
        return 0;
    while ((r = ddjvu_document_get_pageinfo(doc, pageIndex, info)) < DDJVU_JOB_OK)
        handle_messages(1);
    handle_messages(0);
    return r == DDJVU_JOB_OK;
}

static void close_doc(void)
{
    if (doc != NULL) {
        handle_messages(0);
        ddjvu_document_release(doc);
        doc = NULL;
        handle_messages(0);
    }
}

EXPORT int OpenDocument(const char *fileName, const char *username, const char *password)
{
    int ok = 0;
    (void)username; (void)password;   /* DjVuLibre needs no licence key */

    if (fileName == NULL || fileName[0] == '\0' || access(fileName, R_OK) != 0)
        return 0;

    pthread_mutex_lock(&lock);
    close_doc();
    if (ctx == NULL) {
        ctx = ddjvu_context_create("WellaVia.DJVU");
        if (ctx != NULL)
            ddjvu_cache_set_size(ctx, 64UL * 1024 * 1024);
    }
    if (ctx != NULL) {
        doc = ddjvu_document_create_by_filename_utf8(ctx, fileName, 1);
        if (doc != NULL) {
            while (!ddjvu_document_decoding_done(doc))
                handle_messages(1);
            handle_messages(0);
            if (ddjvu_document_decoding_error(doc) ||
                ddjvu_document_get_pagenum(doc) <= 0)
                close_doc();
            else
                ok = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

EXPORT void CloseDocument(void)
{
    pthread_mutex_lock(&lock);
    close_doc();
    pthread_mutex_unlock(&lock);
}

EXPORT int GetPageCount(void)
{
    int n;
    pthread_mutex_lock(&lock);
    n = doc ? ddjvu_document_get_pagenum(doc) : 0;
    pthread_mutex_unlock(&lock);
    return n;
}

EXPORT int LoadPages(int count, const int *array, int optimize)
{
    int i, ok = 1;
    (void)optimize;
    if (count < 0 || (count > 0 && array == NULL))
        return 0;
    for (i = 0; i < count && ok; i++) {
        ddjvu_page_t *page;
        /* Lock per page so the UI thread is not starved during a long prefetch. */
        pthread_mutex_lock(&lock);
        if (!valid_page(array[i])) {
            ok = 0;
        } else if ((page = decode_page(array[i])) != NULL) {
            ddjvu_page_release(page);   /* decoded data stays in the context cache */
        }
        pthread_mutex_unlock(&lock);
    }
    return ok;
}

EXPORT int GetPageSize(int pageIndex, SIZE *size)
{
    ddjvu_pageinfo_t info;
    int ok;
    if (size == NULL)
        return 0;
    pthread_mutex_lock(&lock);
    ok = get_info(pageIndex, &info);
    if (ok) {
        size->cx = info.width;
        size->cy = info.height;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

EXPORT int GetPageDPI(int pageIndex, int *DPI)
{
    ddjvu_pageinfo_t info;
    int ok;
    if (DPI == NULL)
        return 0;
    pthread_mutex_lock(&lock);
    ok = get_info(pageIndex, &info);
    if (ok)
        *DPI = info.dpi;
    pthread_mutex_unlock(&lock);
    return ok;
}

EXPORT int GetPageGamma(int pageIndex, double *gamma)
{
    ddjvu_page_t *page;
    int ok = 0;
    if (gamma == NULL)
        return 0;
    pthread_mutex_lock(&lock);
    /* Gamma is not part of ddjvu_pageinfo_t; it needs a page job. */
    if (valid_page(pageIndex) && (page = decode_page(pageIndex)) != NULL) {
        *gamma = ddjvu_page_get_gamma(page);
        ddjvu_page_release(page);
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

/* Render the whole page, turned clockwise by 0, 90 or 270 degrees (other
   values are taken as 0), scaled to width x height, into bitmapData as rows of
   width*4 bytes, pixel bytes B,G,R,unused (Format32bppRgb). */
EXPORT int GetPageBitmapData(int pageIndex, int width, int height, int rotation, void *bitmapData)
{
    static const unsigned int masks[4] = { 0x00ff0000, 0x0000ff00, 0x000000ff, 0xff000000 };
    ddjvu_page_t *page;
    ddjvu_format_t *fmt;
    ddjvu_rect_t rect;
    int ccw, ok = 0;

    if (width <= 0 || height <= 0 || bitmapData == NULL)
        return 0;

    /* ddjvu rotations are counter-clockwise: 90 cw = 270 ccw. */
    if (rotation == 90)
        ccw = 3;
    else if (rotation == 270)
        ccw = 1;
    else
        ccw = 0;

    pthread_mutex_lock(&lock);
    if (valid_page(pageIndex) && (page = decode_page(pageIndex)) != NULL) {
        /* Keep the file's own orientation (as in GetPageSize) and add ours. */
        ccw = (ccw + (int)ddjvu_page_get_initial_rotation(page)) & 3;
        ddjvu_page_set_rotation(page, (ddjvu_page_rotation_t)ccw);

        fmt = ddjvu_format_create(DDJVU_FORMAT_RGBMASK32, 4, (unsigned int *)masks);
        if (fmt != NULL) {
            ddjvu_format_set_row_order(fmt, 1);
            ddjvu_format_set_y_direction(fmt, 1);
            rect.x = 0;
            rect.y = 0;
            rect.w = (unsigned int)width;
            rect.h = (unsigned int)height;
            if (!ddjvu_page_render(page, DDJVU_RENDER_COLOR, &rect, &rect, fmt,
                                   (unsigned long)width * 4, (char *)bitmapData))
                memset(bitmapData, 0xff, (size_t)width * 4 * (size_t)height);
            ddjvu_format_release(fmt);
            ok = 1;
        }
        ddjvu_page_release(page);
        handle_messages(0);
    }
    pthread_mutex_unlock(&lock);
    return ok;
}
