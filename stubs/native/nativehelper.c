/*
 * Stand-in for the phone's native camera layer (NativeHelper.dll and ecam.dll) and its camera
 * hardware: an emulated device with two cameras. Mono loads it through the dllmap in
 * CameraDialogs.dll.config, which maps each ordinal that the bindings use to a function here.
 * Every answer is computed from the device's description below and the calls it gets. Events
 * complete at once, inside the call that starts them, through the observer's callback.
 */
#include <stdint.h>
#include <stdlib.h>
#include <stdio.h>
#include <time.h>
#include <jpeglib.h>

#define KErrNone 0
#define KErrInUse (-14)
#define KErrNotReady (-18)

/* Event codes in the order of CCameraObserver.TCallbackEvent. */
enum { EReserveComplete, EPowerOnComplete, EViewFinderFrameReady, EImageBitmapReady, EImageDataReady, EOptimisedFocusComplete, EVENTS };

/* Bits of Symbian.Camera's Format, CameraOptions, Exposure and AutoFocusRange. */
enum { FMT_JPEG = 16, FMT_64K = 128, FMT_16M = 256, FMT_YUV420P = 2048 };
enum { OPT_VF_BITMAPS = 2, OPT_IMAGE = 4, OPT_VIDEO = 8, OPT_MIRROR = 16, OPT_CONTRAST = 32, OPT_BRIGHTNESS = 64 };
enum { EXPOSURE_NIGHT = 1, RANGE_NORMAL = 4 };
#define MAX_BUFFERS 4

typedef struct { int32_t width, height; } TSize;
typedef struct { int32_t length; const unsigned char *data; } TPtrC8;

/* Symbian.Camera.CameraInfo, field by field. */
typedef struct {
	int32_t hardwareVersion, softwareVersion, orientation, optionsSupported;
	int32_t flashModesSupported, exposureModesSupported, whiteBalanceModesSupported;
	int32_t minZoom, maxZoom, maxDigitalZoom;
	float minZoomFactor, maxZoomFactor, maxDigitalZoomFactor;
	int32_t numImageSizesSupported, imageFormatsSupported;
	int32_t numVideoFrameSizesSupported, numVideoFrameRatesSupported, videoFrameFormatsSupported;
	int32_t maxFramesPerBufferSupported, maxBuffersSupported;
} TCameraInfo;

typedef struct {
	TCameraInfo info;
	TSize imageSizes[3];
	TSize videoSizes[2];
	float videoRates[2];	/* at the first video size; each larger size halves them, and so does night exposure */
	int autoFocus;
} device_t;

static const device_t devices[2] = {
	/* Camera 0 faces outwards, with autofocus. */
	{ { (int32_t)0xA1020003, 0x02000010, 0, OPT_VF_BITMAPS | OPT_IMAGE | OPT_VIDEO | OPT_MIRROR | OPT_CONTRAST | OPT_BRIGHTNESS,
	    1 | 2 | 8, 1 | 2 | 8, 1 | 2 | 4 | 8, 0, 0, 3, 1.0f, 1.0f, 4.0f,
	    3, FMT_JPEG | FMT_64K | FMT_16M, 2, 2, FMT_YUV420P, 1, MAX_BUFFERS },
	  { { 640, 480 }, { 320, 240 }, { 160, 120 } }, { { 176, 144 }, { 352, 288 } }, { 15.0f, 30.0f }, 1 },
	/* Camera 1 faces inwards: no autofocus, no flash, no video. */
	{ { 0x01000001, 0x01000002, 1, OPT_VF_BITMAPS | OPT_IMAGE | OPT_MIRROR,
	    0, EXPOSURE_NIGHT, 0, 0, 0, 0, 1.0f, 1.0f, 1.0f,
	    2, FMT_64K, 0, 0, 0, 0, 0 },
	  { { 320, 240 }, { 160, 120 } }, { { 0, 0 } }, { 0.0f }, 0 },
};

/* Every object starts with its destructor, which cbase_delete calls. */
typedef struct { void (*destroy)(void *self); } object_t;

typedef struct { object_t base; int32_t width, height; uint32_t *pixels; } bitmap_t;

typedef struct { int state; long seq; unsigned char *data; } frame_buffer_t;	/* state: 0 free, 1 filled, 2 handed out */

typedef void (*callback_t)(void *arg, int32_t event);
struct camera;

typedef struct observer {
	object_t base;
	struct camera *camera;
	callback_t callback;
	void *arg;
	int ready[EVENTS], error[EVENTS];
	bitmap_t *frame, *image;
	TPtrC8 data;
	int buffering;
} observer_t;

typedef struct camera {
	object_t base;
	int index;
	observer_t *observer;
	int reserved, powered;
	int32_t zoom, digitalZoom, contrast, brightness, flash, exposure, whiteBalance, jpegQuality;
	int viewFinderActive, mirror;
	TSize viewFinderSize;
	int32_t imageFormat, imageSizeIndex;
	bitmap_t *image;
	unsigned char *jpeg;
	unsigned long jpegLength;
	TSize videoSize;
	float videoRate;
	int32_t buffersInUse, framesPerBuffer;
	int videoPrepared, videoActive;
	struct timespec videoStart;
	long framesArrived;
	frame_buffer_t buffers[MAX_BUFFERS];
} camera_t;

typedef struct { object_t base; camera_t *camera; observer_t *observer; int32_t range; } autofocus_t;

static camera_t *holders[2];

static int supported(int32_t mask, int32_t value)
{
	return (mask & value) == value;
}

static void complete(observer_t *o, int event, int error)
{
	if (o == NULL)
	{
		return;
	}
	o->ready[event] = 1;
	o->error[event] = error;
	if (o->callback != NULL)
	{
		o->callback(o->arg, event);
	}
}

/* Hands out an event's result once. */
static int take(observer_t *o, int event, int32_t *error)
{
	if (!o->ready[event])
	{
		return 0;
	}
	o->ready[event] = 0;
	*error = o->error[event];
	return 1;
}

void cbase_delete(object_t *o)
{
	o->destroy(o);
}

static void bitmap_destroy(void *self)
{
	bitmap_t *b = self;
	if (b != NULL)
	{
		free(b->pixels);
		free(b);
	}
}

void fbs_bitmap_size(bitmap_t *b, TSize *size)
{
	size->width = b->width;
	size->height = b->height;
}

uint32_t *fbs_bitmap_data(bitmap_t *b)
{
	return b->pixels;
}

/*
 * The picture a camera sees: its own hue, a ramp that brightens from left to right, and the
 * camera's number drawn in the top-left corner. A mirrored picture has both the other way round.
 */
static uint32_t pattern(int index, int x, int y, int width, int height)
{
	static const char *const digits[2] = { "111101101101111", "010110010010111" };
	int cell = height >= 10 ? height / 10 : 1;
	int gx = x / cell - 1, gy = y / cell - 1;
	if (gx >= 0 && gx < 3 && gy >= 0 && gy < 5 && digits[index][gy * 3 + gx] == '1')
	{
		return 0xFFFFFFFF;
	}
	uint32_t ramp = 255 * x / (width > 1 ? width - 1 : 1);
	uint32_t shade = 128 * y / (height > 1 ? height - 1 : 1);
	return index == 0 ? 0xFF000080 | ramp << 16 | shade << 8 : 0xFF008000 | shade << 16 | ramp;
}

static bitmap_t *picture(camera_t *c, TSize size, int mirror, uint32_t mask)
{
	bitmap_t *b = calloc(1, sizeof *b);
	b->base.destroy = bitmap_destroy;
	b->width = size.width;
	b->height = size.height;
	b->pixels = malloc(sizeof(uint32_t) * size.width * size.height);
	for (int y = 0; y < size.height; y++)
	{
		for (int x = 0; x < size.width; x++)
		{
			b->pixels[y * size.width + x] = pattern(c->index, mirror ? size.width - 1 - x : x, y, size.width, size.height) & mask;
		}
	}
	return b;
}

static void camera_destroy(void *self);
static void plain_destroy(void *self)
{
	free(self);
}

static camera_t *camera_new(observer_t *observer, int32_t index)
{
	if (index < 0 || index >= 2)
	{
		return NULL;
	}
	camera_t *c = calloc(1, sizeof *c);
	c->base.destroy = camera_destroy;
	c->index = index;
	c->observer = observer;
	c->imageSizeIndex = -1;
	c->jpegQuality = 90;
	if (observer != NULL)
	{
		observer->camera = c;
	}
	return c;
}

camera_t *camera_create(int32_t index, observer_t **observer)
{
	if (index < 0 || index >= 2)
	{
		return NULL;
	}
	*observer = calloc(1, sizeof **observer);
	(*observer)->base.destroy = plain_destroy;
	return camera_new(*observer, index);
}

int32_t ecam_cameras_available(void)
{
	return 2;
}

camera_t *ecam_new(observer_t *observer, int32_t index)
{
	return camera_new(observer, index);
}

void camera_get_info(camera_t *c, TCameraInfo *info)
{
	*info = devices[c->index].info;
}

void camera_reserve(camera_t *c)
{
	int error = holders[c->index] != NULL && holders[c->index] != c ? KErrInUse : KErrNone;
	if (error == KErrNone)
	{
		holders[c->index] = c;
		c->reserved = 1;
	}
	complete(c->observer, EReserveComplete, error);
}

void camera_power_on(camera_t *c)
{
	c->powered = c->reserved;
	complete(c->observer, EPowerOnComplete, c->reserved ? KErrNone : KErrNotReady);
}

void camera_stop_view_finder(camera_t *c)
{
	c->viewFinderActive = 0;
}

void camera_stop_video_capture(camera_t *c);

void camera_power_off(camera_t *c)
{
	camera_stop_view_finder(c);
	camera_stop_video_capture(c);
	c->powered = 0;
}

void camera_release(camera_t *c)
{
	camera_power_off(c);
	if (holders[c->index] == c)
	{
		holders[c->index] = NULL;
	}
	c->reserved = 0;
}

static void camera_destroy(void *self)
{
	camera_t *c = self;
	camera_release(c);
	if (c->observer != NULL)
	{
		c->observer->camera = NULL;
	}
	bitmap_destroy(c->image);
	free(c->jpeg);
	for (int i = 0; i < MAX_BUFFERS; i++)
	{
		free(c->buffers[i].data);
	}
	free(c);
}

void camera_set_zoom(camera_t *c, int32_t zoom)
{
	const TCameraInfo *info = &devices[c->index].info;
	if (zoom >= info->minZoom && zoom <= info->maxZoom)
	{
		c->zoom = zoom;
	}
}

int32_t camera_get_zoom(camera_t *c)
{
	return c->zoom;
}

void camera_set_digital_zoom(camera_t *c, int32_t zoom)
{
	if (zoom >= 0 && zoom <= devices[c->index].info.maxDigitalZoom)
	{
		c->digitalZoom = zoom;
	}
}

int32_t camera_get_digital_zoom(camera_t *c)
{
	return c->digitalZoom;
}

void camera_set_contrast(camera_t *c, int32_t contrast)
{
	if (supported(devices[c->index].info.optionsSupported, OPT_CONTRAST) && contrast >= -100 && contrast <= 100)
	{
		c->contrast = contrast;
	}
}

int32_t camera_get_contrast(camera_t *c)
{
	return c->contrast;
}

void camera_set_brightness(camera_t *c, int32_t brightness)
{
	if (supported(devices[c->index].info.optionsSupported, OPT_BRIGHTNESS) && brightness >= -100 && brightness <= 100)
	{
		c->brightness = brightness;
	}
}

int32_t camera_get_brightness(camera_t *c)
{
	return c->brightness;
}

void camera_set_flash(camera_t *c, int32_t flash)
{
	if (supported(devices[c->index].info.flashModesSupported, flash))
	{
		c->flash = flash;
	}
}

int32_t camera_get_flash(camera_t *c)
{
	return c->flash;
}

void camera_set_exposure(camera_t *c, int32_t exposure)
{
	if (supported(devices[c->index].info.exposureModesSupported, exposure))
	{
		c->exposure = exposure;
	}
}

int32_t camera_get_exposure(camera_t *c)
{
	return c->exposure;
}

void camera_set_white_balance(camera_t *c, int32_t whiteBalance)
{
	if (supported(devices[c->index].info.whiteBalanceModesSupported, whiteBalance))
	{
		c->whiteBalance = whiteBalance;
	}
}

int32_t camera_get_white_balance(camera_t *c)
{
	return c->whiteBalance;
}

static void view_finder_frame(camera_t *c)
{
	observer_t *o = c->observer;
	if (!c->viewFinderActive || o == NULL)
	{
		return;
	}
	/* A frame that nobody took is dropped for the new one. */
	bitmap_destroy(o->frame);
	o->frame = picture(c, c->viewFinderSize, c->mirror, 0xFFFFFFFF);
	complete(o, EViewFinderFrameReady, KErrNone);
}

/* The size asked for shrinks to the camera's 4:3 aspect. */
void camera_start_view_finder(camera_t *c, TSize *size)
{
	if (!c->powered)
	{
		return;
	}
	if (size->width * 3 > size->height * 4)
	{
		size->width = size->height * 4 / 3;
	}
	else
	{
		size->height = size->width * 3 / 4;
	}
	c->viewFinderSize = *size;
	c->viewFinderActive = 1;
	view_finder_frame(c);
}

/* No camera here supports clipping, so the clipped forms start and prepare nothing. */
void camera_start_view_finder_clipped(camera_t *c, TSize *size, void *clipRect)
{
}

int32_t camera_get_view_finder_active(camera_t *c)
{
	return c->viewFinderActive;
}

void camera_set_view_finder_mirror(camera_t *c, int32_t mirror)
{
	if (supported(devices[c->index].info.optionsSupported, OPT_MIRROR) && c->mirror != (mirror != 0))
	{
		c->mirror = mirror != 0;
		view_finder_frame(c);
	}
}

int32_t camera_get_view_finder_mirror(camera_t *c)
{
	return c->mirror;
}

/* The size at an index of a camera's list, for a format that the list is for; 0x0 otherwise. */
static void enumerate(TSize *size, const TSize *sizes, int32_t count, int32_t formats, int32_t index, int32_t format)
{
	int valid = format != 0 && supported(formats, format) && index >= 0 && index < count;
	size->width = valid ? sizes[index].width : 0;
	size->height = valid ? sizes[index].height : 0;
}

void camera_enumerate_capture_sizes(camera_t *c, TSize *size, int32_t index, int32_t format)
{
	const device_t *d = &devices[c->index];
	enumerate(size, d->imageSizes, d->info.numImageSizesSupported, d->info.imageFormatsSupported, index, format);
}

void camera_prepare_image_capture(camera_t *c, int32_t format, int32_t sizeIndex)
{
	TSize size;
	camera_enumerate_capture_sizes(c, &size, sizeIndex, format);
	c->imageFormat = format;
	c->imageSizeIndex = size.height > 0 ? sizeIndex : -1;
}

void camera_prepare_image_capture_clipped(camera_t *c, int32_t format, int32_t sizeIndex, void *clipRect)
{
}

static void encode_jpeg(const bitmap_t *b, int quality, unsigned char **out, unsigned long *length)
{
	struct jpeg_compress_struct cinfo;
	struct jpeg_error_mgr jerr;
	cinfo.err = jpeg_std_error(&jerr);
	jpeg_create_compress(&cinfo);
	jpeg_mem_dest(&cinfo, out, length);
	cinfo.image_width = b->width;
	cinfo.image_height = b->height;
	cinfo.input_components = 3;
	cinfo.in_color_space = JCS_RGB;
	jpeg_set_defaults(&cinfo);
	jpeg_set_quality(&cinfo, quality, TRUE);
	jpeg_start_compress(&cinfo, TRUE);
	unsigned char *row = malloc(3 * b->width);
	while (cinfo.next_scanline < cinfo.image_height)
	{
		const uint32_t *p = b->pixels + cinfo.next_scanline * b->width;
		for (int x = 0; x < b->width; x++)
		{
			row[3 * x] = p[x] >> 16;
			row[3 * x + 1] = p[x] >> 8;
			row[3 * x + 2] = p[x];
		}
		jpeg_write_scanlines(&cinfo, &row, 1);
	}
	free(row);
	jpeg_finish_compress(&cinfo);
	jpeg_destroy_compress(&cinfo);
}

/* The camera keeps the last image it took; the bindings wrap it without owning it. */
void camera_capture_image(camera_t *c)
{
	observer_t *o = c->observer;
	int error = c->powered && c->imageSizeIndex >= 0 ? KErrNone : KErrNotReady;
	TSize size = { 0, 0 };
	if (error == KErrNone)
	{
		camera_enumerate_capture_sizes(c, &size, c->imageSizeIndex, c->imageFormat);
	}
	if (c->imageFormat == FMT_JPEG)
	{
		free(c->jpeg);
		c->jpeg = NULL;
		c->jpegLength = 0;
		if (error == KErrNone)
		{
			bitmap_t *b = picture(c, size, 0, 0xFFFFFFFF);
			encode_jpeg(b, c->jpegQuality, &c->jpeg, &c->jpegLength);
			bitmap_destroy(b);
		}
		if (o != NULL)
		{
			o->data.length = (int32_t)c->jpegLength;
			o->data.data = c->jpeg;
		}
		complete(o, EImageDataReady, error);
	}
	else
	{
		bitmap_destroy(c->image);
		/* 64K colours keep 5, 6 and 5 bits of red, green and blue. */
		c->image = error == KErrNone ? picture(c, size, 0, c->imageFormat == FMT_64K ? 0xFFF8FCF8 : 0xFFFFFFFF) : NULL;
		if (o != NULL)
		{
			o->image = c->image;
		}
		complete(o, EImageBitmapReady, error);
	}
}

/* An image is complete before CaptureImage returns, so there is nothing to cancel. */
void camera_cancel_capture_image(camera_t *c)
{
}

void camera_enumerate_video_frame_sizes(camera_t *c, TSize *size, int32_t index, int32_t format)
{
	const device_t *d = &devices[c->index];
	enumerate(size, d->videoSizes, d->info.numVideoFrameSizesSupported, d->info.videoFrameFormatsSupported, index, format);
}

void camera_enumerate_video_frame_rates(camera_t *c, float *rate, int32_t rateIndex, int32_t format, int32_t sizeIndex, int32_t exposure)
{
	const device_t *d = &devices[c->index];
	TSize size;
	camera_enumerate_video_frame_sizes(c, &size, sizeIndex, format);
	*rate = size.height > 0 && rateIndex >= 0 && rateIndex < d->info.numVideoFrameRatesSupported
		? d->videoRates[rateIndex] / (1 << sizeIndex) / (exposure == EXPOSURE_NIGHT ? 2 : 1)
		: 0.0f;
}

void camera_prepare_video_capture(camera_t *c, int32_t format, int32_t sizeIndex, int32_t rateIndex, int32_t buffers, int32_t framesPerBuffer)
{
	const TCameraInfo *info = &devices[c->index].info;
	camera_enumerate_video_frame_sizes(c, &c->videoSize, sizeIndex, format);
	camera_enumerate_video_frame_rates(c, &c->videoRate, rateIndex, format, sizeIndex, c->exposure);
	c->videoPrepared = c->videoRate > 0 && buffers >= 1 && buffers <= info->maxBuffersSupported
		&& framesPerBuffer >= 1 && framesPerBuffer <= info->maxFramesPerBufferSupported;
	c->buffersInUse = c->videoPrepared ? buffers : 0;
	c->framesPerBuffer = c->videoPrepared ? framesPerBuffer : 0;
	if (!c->videoPrepared)
	{
		c->videoSize.width = c->videoSize.height = 0;
		c->videoRate = 0.0f;
	}
}

void camera_prepare_video_capture_clipped(camera_t *c, int32_t format, int32_t sizeIndex, int32_t rateIndex, int32_t buffers, int32_t framesPerBuffer, void *clipRect)
{
}

static long video_frames_due(camera_t *c)
{
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	return (long)(((now.tv_sec - c->videoStart.tv_sec) + (now.tv_nsec - c->videoStart.tv_nsec) / 1e9) * c->videoRate);
}

/* A frame in YUV 4:2:0 planes: luma at full size, then the two chroma planes at half size. */
static void fill_frame(camera_t *c, unsigned char *data)
{
	int w = c->videoSize.width, h = c->videoSize.height;
	unsigned char *u = data + w * h, *v = u + (w / 2) * (h / 2);
	for (int y = 0; y < h; y++)
	{
		for (int x = 0; x < w; x++)
		{
			uint32_t p = pattern(c->index, x, y, w, h);
			int r = (p >> 16) & 0xFF, g = (p >> 8) & 0xFF, b = p & 0xFF;
			data[y * w + x] = (66 * r + 129 * g + 25 * b + 128) / 256 + 16;
			if (x % 2 == 0 && y % 2 == 0)
			{
				u[(y / 2) * (w / 2) + x / 2] = (-38 * r - 74 * g + 112 * b + 128) / 256 + 128;
				v[(y / 2) * (w / 2) + x / 2] = (112 * r - 94 * g - 18 * b + 128) / 256 + 128;
			}
		}
	}
}

/*
 * While capture runs and the observer buffers, a frame arrives every 1/rate seconds into a free
 * buffer of those in use; one that finds none is lost. Arrivals are counted when asked for.
 */
static void video_arrivals(camera_t *c)
{
	if (!c->videoActive || c->observer == NULL || !c->observer->buffering)
	{
		return;
	}
	for (long due = video_frames_due(c); c->framesArrived < due; c->framesArrived++)
	{
		for (int i = 0; i < c->buffersInUse; i++)
		{
			frame_buffer_t *f = &c->buffers[i];
			if (f->state == 0)
			{
				f->state = 1;
				f->seq = c->framesArrived;
				f->data = realloc(f->data, c->videoSize.width * c->videoSize.height * 3 / 2);
				fill_frame(c, f->data);
				break;
			}
		}
	}
}

void camera_start_video_capture(camera_t *c)
{
	if (c->powered && c->videoPrepared && !c->videoActive)
	{
		c->videoActive = 1;
		c->framesArrived = 0;
		clock_gettime(CLOCK_MONOTONIC, &c->videoStart);
	}
}

void camera_stop_video_capture(camera_t *c)
{
	video_arrivals(c);
	c->videoActive = 0;
}

int32_t camera_get_video_capture_active(camera_t *c)
{
	return c->videoActive;
}

void camera_get_frame_size(camera_t *c, TSize *size)
{
	*size = c->videoSize;
}

float camera_get_frame_rate(camera_t *c)
{
	return c->videoRate;
}

int32_t camera_get_buffers_in_use(camera_t *c)
{
	return c->buffersInUse;
}

int32_t camera_get_frames_per_buffer(camera_t *c)
{
	return c->framesPerBuffer;
}

void camera_set_jpeg_quality(camera_t *c, int32_t quality)
{
	if (quality >= 1 && quality <= 100)
	{
		c->jpegQuality = quality;
	}
}

int32_t camera_get_jpeg_quality(camera_t *c)
{
	return c->jpegQuality;
}

autofocus_t *autofocus_new(camera_t *c)
{
	if (!devices[c->index].autoFocus)
	{
		return NULL;
	}
	autofocus_t *af = calloc(1, sizeof *af);
	af->base.destroy = plain_destroy;
	af->camera = c;
	af->range = RANGE_NORMAL;
	return af;
}

/* Focusing completes at once, for the observer attached to this autofocus. */
void autofocus_attempt(autofocus_t *af)
{
	complete(af->observer, EOptimisedFocusComplete, af->camera->powered ? KErrNone : KErrNotReady);
}

void autofocus_set_range(autofocus_t *af, int32_t range)
{
	af->range = range;
}

void autofocus_get_range(autofocus_t *af, int32_t *range)
{
	*range = af->range;
}

/* A focus is complete before AttemptOptimisedFocus returns, so there is nothing to cancel or reset. */
void autofocus_cancel(autofocus_t *af)
{
}

void autofocus_reset_to_idle(autofocus_t *af)
{
}

void autofocus_close(autofocus_t *af)
{
	af->observer = NULL;
}

void observer_set_callback(observer_t *o, callback_t callback, void *arg)
{
	o->callback = callback;
	o->arg = arg;
}

void observer_attach_autofocus(observer_t *o, autofocus_t *af)
{
	af->observer = o;
}

int32_t observer_get_reserve_complete(observer_t *o, int32_t *error)
{
	return take(o, EReserveComplete, error);
}

int32_t observer_get_power_on_complete(observer_t *o, int32_t *error)
{
	return take(o, EPowerOnComplete, error);
}

/* The frame is handed over: the bindings own and delete it. */
int32_t observer_get_view_finder_frame_ready(observer_t *o, bitmap_t **frame)
{
	int32_t error;
	if (!take(o, EViewFinderFrameReady, &error))
	{
		return 0;
	}
	*frame = o->frame;
	o->frame = NULL;
	return 1;
}

int32_t observer_get_image_bitmap_ready(observer_t *o, bitmap_t **image, int32_t *error)
{
	if (!take(o, EImageBitmapReady, error))
	{
		return 0;
	}
	*image = o->image;
	return 1;
}

int32_t observer_get_image_data_ready(observer_t *o, TPtrC8 *data, int32_t *error)
{
	if (!take(o, EImageDataReady, error))
	{
		return 0;
	}
	*data = o->data;
	return 1;
}

int32_t observer_get_optimised_focus_complete(observer_t *o, int32_t *error)
{
	return take(o, EOptimisedFocusComplete, error);
}

void observer_start_video_buffering(observer_t *o)
{
	o->buffering = 1;
	/* Frames due while nobody buffered never arrive. */
	if (o->camera != NULL && o->camera->videoActive)
	{
		o->camera->framesArrived = video_frames_due(o->camera);
	}
}

void observer_stop_video_buffering(observer_t *o)
{
	if (o->camera != NULL)
	{
		video_arrivals(o->camera);
	}
	o->buffering = 0;
}

/* The oldest filled buffer, or none. */
frame_buffer_t *observer_next_frame_buffer(observer_t *o)
{
	frame_buffer_t *oldest = NULL;
	if (o->camera == NULL)
	{
		return NULL;
	}
	video_arrivals(o->camera);
	for (int i = 0; i < MAX_BUFFERS; i++)
	{
		frame_buffer_t *f = &o->camera->buffers[i];
		if (f->state == 1 && (oldest == NULL || f->seq < oldest->seq))
		{
			oldest = f;
		}
	}
	if (oldest != NULL)
	{
		oldest->state = 2;
	}
	return oldest;
}

/* Each buffer holds one frame (MaxFramesPerBufferSupported is 1). */
unsigned char *frame_buffer_get_data(frame_buffer_t *f, int32_t index)
{
	return index == 0 ? f->data : NULL;
}

void frame_buffer_release(frame_buffer_t *f)
{
	f->state = 0;
}
